using System.IO;
using EvolutionData.FileDBManager;
using EvolutionData.ModelClass;

namespace Evolution.Tests
{
    /// <summary>
    /// Opens a fresh copy of the template as the working database, as the program does at start.
    /// </summary>
    internal static class Db
    {
        public static void OpenTemplate()
        {
            EntityModel.CloseModel();
            foreach (var saved in Directory.GetFiles("./Resource/DB/Repository"))
            {
                File.Delete(saved);
            }
            Manager.New();
            EntityModel.InitModel(ModelConfig.GetConnectionString(string.Empty));
        }

        /// <summary>
        /// Drops the context, so what is read next comes from the file.
        /// </summary>
        public static void Reopen()
        {
            EntityModel.CloseModel();
            EntityModel.InitModel(ModelConfig.GetConnectionString(Manager.GetCurrentName()));
        }
    }
}
