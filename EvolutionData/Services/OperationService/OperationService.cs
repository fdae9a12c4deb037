using System;
using System.Collections.Generic;
using System.Linq;
using EvolutionData.Model;
using EvolutionData.ModelClass;

namespace EvolutionData.Services.OperationService
{
    /// <summary>
    /// Most methods only stage changes in the shared context; nothing reaches the database until
    /// UpdateAll calls SaveChanges.
    /// </summary>
    public class OperationService
    {

        #region Auxiliar methods



        /// <summary>
        /// Adds a new operation
        /// </summary>
        /// <param name="newOperation">new Operation entity data</param>
        /// <param name="effect">new Effect entity asociated to the new operation</param>
        /// <param name="causes">New causes collection asociated to the new operation</param>
        public void AddOperation(Operation newOperation, OperationEffects effect, List<OperationCausesCollection> causes)
        {
            try
            {
                // The operation, its effect and its causes are only staged here; the caller must
                // save. A null effect is passed straight to Add.
                EntityModel.entities.Operation.Add(newOperation);

                EntityModel.entities.OperationEffects.Add(effect);

                // A null or empty cause list adds only the operation and its effect.
                if (causes != null && causes.Count > 0)
                    causes.ForEach(x => EntityModel.entities.OperationCausesCollection.Add(x));

            }
            catch (Exception)
            {
                
                throw;
            }
        }

        /// <summary>
        /// Deletes the operation
        /// </summary>
        /// <param name="idOperation">Operation to delete</param>
        public void DeleteOperation(int idOperation)
        {

            try
            {
                // An unknown id removes nothing, but the remaining operations are still
                // renumbered.
                var operation = EntityModel.entities.Operation.Where(x => x.id == idOperation).FirstOrDefault();

                if (operation != null)
                {
                    // The removed operation gets -1 so it is not mistaken for a live number while
                    // the change is pending.
                    operation.operationId = -1;
                    EntityModel.entities.Operation.Remove(operation);
                }


                //Reorder the operations
                var operations = from x in EntityModel.entities.Operation
                                 where x.id != idOperation 
                                 orderby x.id ascending
                                 select x;

                int i = 1;
                foreach (Operation item in operations)
                {
                    item.operationId = i;
                    i++;
                }


            }
            catch (Exception)
            {
                
                throw;
            }

        }

        /// <summary>
        /// Deletes the causes asociates to a operation
        /// </summary>
        /// <param name="idOperation">Operation to delete asociate causes</param>
        public void DeleteOperationCauses(int idOperation)
        {
            try
            {
                var causes = GetOperationCauses(idOperation);

                // The second count is a separate database query; with an empty table nothing is
                // marked.
                if (causes != null && causes.Count > 0 && EntityModel.entities.OperationCausesCollection.Count() > 0)
                {

                    // Marks each cause as deleted through its entry state; the rows go on the next
                    // save.
                    causes.ForEach(x => EntityModel.entities.Entry(x).State = System.Data.Entity.EntityState.Deleted);
                }
            }
            catch (Exception)
            {
                
                throw;
            }
        }


        /// <summary>
        /// Deletes the effect asociated to a operation
        /// </summary>
        /// <param name="idOperation">Operation to delete asociate effects</param>
        public void DeleteOperationEffect(int idOperation)
        {
            try
            {
                // Only the first effect found is removed, even though an operation holds a
                // collection of effects.
                var effect = EntityModel.entities.OperationEffects.Where(x => x.idOperation == idOperation).FirstOrDefault();
                if (effect != null)
                    EntityModel.entities.OperationEffects.Remove(effect);


            }
            catch (Exception)
            {
                
                throw;
            }
        }


        /// <summary>
        /// Gets the cause/effect catalog collection
        /// </summary>
        /// <param name="deviceType">Device type</param>
        /// <param name="causeEffect">Cause/effect flag</param>
        /// <returns>Cause/effect catalog collection</returns>
        public List<CauseEffectCatalog> GetCauseEffectCatalog(int deviceType, byte causeEffect)
        {
            List<CauseEffectCatalog> result = new List<CauseEffectCatalog>();
            try
            {
                // Returns an empty list when no catalogue entry matches.
                result = EntityModel.entities.CauseEffectCatalog.Where(x => x.deviceType == deviceType && x.causeEffect == causeEffect).ToList();
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;

        }


        /// <summary>
        /// Gets the idCauseEffectCatalog asociated to a value (value, deviceType, causeEffect)
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="deviceType">Device Type</param>
        /// <param name="causeEffect">Cause/Effec</param>
        /// <returns>Id asociated to the cause effect catalog. -1 when not found</returns>
        public int GetCauseEffectCatalogId(byte value, short deviceType, byte causeEffect)
        {
            int result = -1;
            // Returns the first match, or -1 when none; value, deviceType and causeEffect are all
            // compared.
            var data = EntityModel.entities.CauseEffectCatalog.Where(x => x.value == value && x.deviceType == deviceType && x.causeEffect == causeEffect).FirstOrDefault();
            if (data != null)
            {
                result = data.id;
            }

            return result;
        }


        /// <summary>
        /// Gets the Value asociated to an ID
        /// </summary>
        /// <param name="idCauseEffectCatalog">ID to look for</param>
        /// <returns>Returns the value asociated to the ID criteria. ZERO when not found</returns>
        public byte GetCauseEffectCatalogValue(int idCauseEffectCatalog)
        {
            byte result = 0;
            // Zero means not found, which is also a valid byte value.
            var data = EntityModel.entities.CauseEffectCatalog.Where(x => x.id==idCauseEffectCatalog).FirstOrDefault();
            if (data != null)
            {
                result = data.value;
            }

            return result;
        }


        /// <summary>
        /// retrieves the Oeration asociated to a id
        /// </summary>
        /// <param name="idOperation">Search criteria</param>
        /// <returns>Operation asociated to the id</returns>
        public Operation GetOperation(int idOperation)
        {
            // Returns null when no operation has this id.
            return EntityModel.entities.Operation.Where(x => x.id == idOperation).FirstOrDefault();
            
        }


        /// <summary>
        /// Retrieves the causes asociated to a operation
        /// </summary>
        /// <param name="idOperation">Operaion id</param>
        /// <returns>Causes asociated to a operation</returns>
        public List<OperationCausesCollection> GetOperationCauses(int idOperation)
        {
            List<OperationCausesCollection> result=new List<OperationCausesCollection>();
            try
            {
                result = EntityModel.entities.OperationCausesCollection.Where(x => x.idOperation == idOperation).ToList();
            }
            catch (Exception)
            {
                
                throw;
            }

            return result;
        }


        /// <summary>
        /// Retrieves the count of causes asociated to a operation
        /// </summary>
        /// <param name="idOperation">Operaion id</param>
        /// <returns>Count of Causes asociated to a operation</returns>
        public int GetOperationCausesCount(int idOperation)
        {
            int result=0;
            try
            {
                // The count runs in the database, without loading the causes.
                result = EntityModel.entities.OperationCausesCollection.Where(x => x.idOperation == idOperation).Count();
            }
            catch (Exception)
            {
                
                throw;
            }

            return result;
        }
        /// <summary>
        /// Gets the effect asociated to a operation
        /// </summary>
        /// <param name="idOperation">Operation id to search</param>
        /// <returns>Effect object or NULL</returns>
        public OperationEffects GetOperationEffect(int idOperation)
        {
            OperationEffects result = null;

            try
            {
                result = EntityModel.entities.OperationEffects.Where(x => x.idOperation == idOperation).FirstOrDefault();
                  
            }
            catch (Exception)
            {
                
                throw;
            }
            return result;
        }


        /// <summary>
        /// Gets a Operations collection
        /// </summary>
        /// <returns>Operation collection</returns>
        public List<Operation> GetOperations()
        {
            List<Operation> result = new List<Operation>();

            try
            {
                result = EntityModel.entities.Operation.ToList(); 

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }


        /// <summary>
        /// Gets the number of causes asociated to all the operations
        /// </summary>
        /// <returns>Number of causes</returns>
        public int GetTotalNumberCausesSystem()
        {
            int result = 0;
            try
            {
                result= EntityModel.entities.OperationCausesCollection.Count();
                  
            }
            catch (Exception)
            {
                
                throw;
            }

            return result;
        }


        /// <summary>
        /// Saves all registers in DB
        /// </summary>
        public void UpdateAll()
        {
            // Writes every pending change in the shared context, including those staged by other
            // services.
            EntityModel.entities.SaveChanges();
        }


        #endregion
    }
}
