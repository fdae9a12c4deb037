/*
 * Holds one shared evolutionEF instance for the process, created on demand by either InitModel
 * overload and released by CloseModel. Failures are reported by a false return, with the exception
 * text left in message.
 */
using EvolutionData.Model;
using System;

namespace EvolutionData.ModelClass
{
    public static class EntityModel
    {
        public static evolutionEF entities = null;

        public static string message = string.Empty;

        public static bool InitModel()
        {
            bool result = true;
            try
            {
                // An existing instance is kept, so a later call with a different connection string
                // has no effect until CloseModel runs.
                if (entities == null)
                {
                    entities = new evolutionEF();
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                result = false;
            }
            return result;

        }

        public static bool InitModel(string _stringConnection)
        {
            bool result = true;
            try
            {
                if (entities == null)
                {
                    entities = new evolutionEF(_stringConnection);
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                result = false;
            }
            return result;
        }

        public static void CloseModel()
        {
            if (entities != null)
            {
                entities.Dispose();
                entities = null;
            }
        }
    }
}
