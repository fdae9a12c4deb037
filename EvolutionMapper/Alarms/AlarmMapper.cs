/*
 * Translates between the operations kept in the data model (each an effect plus a list of causes)
 * and the protocol's Cause and Effect commands for one panel node. GetCommand either builds a
 * write batch (an erase command, one Cause command per operation, one Effect command per
 * operation, then a trailing empty Effect command) or a read batch of Effect and Cause commands
 * that page through the configured maxima. SetCommand takes the answered read commands, collects
 * their effect and cause entities, and rebuilds the operations through OperationService. Both
 * directions rely on one layout: an operation's causes sit at a running offset equal to the sum of
 * the cause counts of earlier operations, and each of its effect entities carries that cause count
 * as TotalInput. EntityModel.InitModel is called before the OperationService work on every path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using EvolutionData.Model;
using EvolutionData.Services.OperationService;
using EvolutionProtocolDomain.Commands;
using EvolutionMapper.Interfaces;
using EvolutionProtocolDomain.Entities;
using EvolutionProtocolDomain;
using EvolutionProtocolDomain.Interfaces;

using EvolutionData.ModelClass;

namespace EvolutionMapper.Alarms
{
    /// <summary>
    /// The class keeps no fields; each method creates its own OperationService instances, so calls
    /// share data only through the model those services use.
    /// </summary>
    public class AlarmMapper : ICommandMapper
    {


        /// <summary>
        /// A true _set returns the write batch built from the stored operations, false returns the
        /// read batch; the node byte is passed into every command built.
        /// </summary>
        public List<ICommandData> GetCommand(byte _node, bool _set)
        {
            List<ICommandData> commandList = new List<ICommandData>();
            if (_set)//Set the commands
            {
                commandList = GetWriteCommand(_node);
            }
            else//Read the commands         
            {

                commandList = GetReadCommand(_node);

            }

            return commandList;

        }


        /// <summary>
        /// Returns false when the model cannot be initialised, when the effect and cause reply
        /// counts do not match, or when saving throws; exceptions raised while extracting entities,
        /// before the try block, reach the caller.
        /// </summary>
        public bool SetCommand(List<ICommandData> _lstReaded)
        {

            bool returnVal = true;

            if (EntityModel.InitModel())
            {
                //**********************
                //Effects
                List<ICommandData> effectcommands = _lstReaded.FindAll(x => (x.GetQueryType() == QueryType.QRY_EFFECT));

                //**********************
                //Causes
                List<ICommandData> causecommands = _lstReaded.FindAll(x => (x.GetQueryType() == QueryType.QRY_CAUSE));

               
              
                // The reply list must hold exactly twice as many Effect commands as Cause
                // commands, e.g. 4 cause replies need 8 effect replies, otherwise nothing is
                // saved.
                if (effectcommands.Count != (causecommands.Count * 2)) return false;



                
                // Effects are gathered first because the cause list is then trimmed to the number
                // of effect entities found.
                List<EffectEntity> totaleffectEntities = GetValidEffectEntities(effectcommands);

               
                List<CauseEntity> totalcauseEntities = GetValidCauseEntities(causecommands, totaleffectEntities);

                try
                {

                    SetOperationObjects(totaleffectEntities, totalcauseEntities);

                }

                catch (Exception)
                {

                    returnVal = false;
                }
            }
            else
            {
                returnVal = false;
            }

           
            return returnVal;
        }

        #region "Private"

        /// <summary>
        /// Effect read commands are placed before cause read commands; SetCommand later separates
        /// replies by query type, not by position.
        /// </summary>
        private List<ICommandData> GetReadCommand(byte _node)
        {
            List<ICommandData> commandList = new List<ICommandData>();

            EntityModel.InitModel();

            List<Operation> listOperations = new OperationService().GetOperations();

            commandList.AddRange(GetReadEffectsCommand(_node));
            commandList.AddRange(GetReadCausesCommand(_node));


            return commandList;
        }

        /// <summary>
        /// Concatenates cause entities reply by reply and caps the total at the effect entity
        /// count; e.g. with 10 effects and two replies of 8 causes, it keeps all 8 of the first and
        /// only the first 2 of the second, then stops.
        /// </summary>
        private List<CauseEntity> GetValidCauseEntities(List<ICommandData> causecommands, List<EffectEntity> totaleffectEntities)
        {
            List<CauseEntity> totalcauseEntities = new List<CauseEntity>();

            for (int i = 0; i < causecommands.Count; i++)
            {

                List<CauseEntity> causeEntities = ((Cause)causecommands[i]).GetResponseData();

               
                if (totalcauseEntities.Count + causeEntities.Count > totaleffectEntities.Count)
                {
                    int remain = totaleffectEntities.Count - totalcauseEntities.Count;

                    totalcauseEntities.AddRange(causeEntities.Take(remain));

                    break;
                }

                totalcauseEntities.AddRange(causeEntities);

            }

            return totalcauseEntities;
        }

        /// <summary>
        /// Concatenates effect entities in reply order and stops after the first reply shorter than
        /// MAX_EFFECTS_LENGTH, treating it as the last filled page, so any later replies are
        /// skipped.
        /// </summary>
        private List<EffectEntity> GetValidEffectEntities(List<ICommandData> effectcommands)
        {
            List<EffectEntity> totaleffectEntities = new List<EffectEntity>();

            for (int i = 0; i < effectcommands.Count; i++)
            {

                List<EffectEntity> effectEntities = ((Effect)effectcommands[i]).GetResponseData();

                totaleffectEntities.AddRange(effectEntities);

                if (effectEntities.Count < CommandConfiguration.MAX_EFFECTS_LENGTH)
                    break;
            }

            return totaleffectEntities;
        }

        private IEnumerable<ICommandData> GetReadCausesCommand(byte _node)
        {
            List<ICommandData> commandList = new List<ICommandData>();

            //Inquiry the important part for indexing of the entities 
            short totalCausesSent = 0;
            // Splits MAX_CAUSES into pages of MAX_CAUSES_LENGTH and shortens the last one; e.g. if
            // the maximum were 100 with pages of 32, reads would start at 0, 32, 64 and 96, the
            // last reading 4 entries.
            for (int i = 0; i < CommandConfiguration.MAX_CAUSES; i += CommandConfiguration.MAX_CAUSES_LENGTH)
            {
                byte totalcauses2Read = (byte)CommandConfiguration.MAX_CAUSES_LENGTH;

                if ((i + CommandConfiguration.MAX_CAUSES_LENGTH) > CommandConfiguration.MAX_CAUSES)
                    totalcauses2Read = (byte)(CommandConfiguration.MAX_CAUSES - i);

                Cause command = new Cause(_node, false, totalCausesSent, totalcauses2Read);

                commandList.Add(command);

                // The start index advances by the number requested, so each page starts right
                // after the previous one.
                totalCausesSent += totalcauses2Read;
            }

            return commandList;
        }

        private IEnumerable<ICommandData> GetReadEffectsCommand(byte _node)
        {
            List<ICommandData> commandList = new List<ICommandData>();

            //Inquiry the important part for indexing of the entities 
            short totalEffectsSent = 0;
            // Same paging as for causes, using the effect maximum and page length.
            for (int i = 0; i < CommandConfiguration.MAX_EFFECTS; i += CommandConfiguration.MAX_EFFECTS_LENGTH)
            {
                byte totaleffects2Read = (byte)CommandConfiguration.MAX_EFFECTS_LENGTH;

                if ((i + CommandConfiguration.MAX_EFFECTS_LENGTH) > CommandConfiguration.MAX_EFFECTS)
                    totaleffects2Read = (byte)(CommandConfiguration.MAX_EFFECTS - i);

                Effect command = new Effect(_node, false, totalEffectsSent, totaleffects2Read);

                commandList.Add(command);

                totalEffectsSent += totaleffects2Read;
            }

            return commandList;
        }

        /// <summary>
        /// Prepare the effects and causes in tuples and call the OperationService to update the object on the Db.
        /// </summary>
        /// <param name="totaleffectEntities"></param>
        /// <param name="totalcauseEntities"></param>
        /// 
        private void SetOperationObjects(List<EffectEntity> totaleffectEntities, List<CauseEntity> totalcauseEntities)
        {
            // Index into the cause list; each operation consumes the next TotalInput causes, so it
            // has to advance in the same order the operations are visited.
            int indexCause = 0;
            try
            {
                OperationService operService = new OperationService();

                // Operations are numbered 1, 2, 3 in save order, independent of the OperationId
                // read from the panel.
                int countIndex = 1;
                // Effects with Operator 0 are ignored; each remaining distinct OperationId yields
                // one operation, visited in the order the ids first appear.
                List<short> effectoperationIds = totaleffectEntities.Where(x => x.Operator != 0).Select(x => x.OperationId).Distinct().ToList();

                foreach (short operationId in effectoperationIds)
                {
                    OperationEffects effectObj = new OperationEffects();


                    effectObj.idOperation = operationId;

                    // Only the first effect with this id supplies the operation's fields; on the
                    // write side one identical effect per cause is sent, so the others carry the
                    // same data.
                    EffectEntity actualEffect = totaleffectEntities.Where(x => x.OperationId == operationId).FirstOrDefault();

                    CauseEffectDataEntity.DataOutput effectData = actualEffect.Data.GetDataOutput();

                    effectObj.idDevice = effectData.entityId;
                    effectObj.Port = effectData.port;
                    effectObj.LastId = effectData.lastId;

                    // Effect type 1 is stored as device type 6; GetWriteEffectCommand maps 6 back
                    // to 1 when writing.
                    effectObj.deviceType = actualEffect.CauseEffectType == 1 ? (byte)6 : actualEffect.CauseEffectType;

                    //Here obtains the idcausecatalog
                    effectObj.idCauseEffectCatalog = operService.GetCauseEffectCatalogId(effectData.causeEffectValue, effectObj.deviceType, 2);

                    Operation operation = new Operation();

                    operation.id = operationId;
                    operation.operationId = countIndex;

                    operation.dayTimer = actualEffect.DelayTimeDay;
                    operation.nightTimer = actualEffect.DelayTimeNight;
                    operation.flagEffects = actualEffect.EffectFlags;

                    // Operator 2 is stored as 0, the reverse of GetWriteEffectCommand, which sends
                    // 2 when the stored value is 0.
                    operation.operatorItem = actualEffect.Operator == 2 ? (byte)0 : actualEffect.Operator;

                    List<OperationCausesCollection> causesToSave = new List<OperationCausesCollection>();

                    // Takes this operation's causes as a consecutive slice; e.g. if the first
                    // operation has TotalInput 3 it gets causes 0 to 2 and the next starts at 3. A
                    // slice running past the list end throws, which makes SetCommand return false.
                    List<CauseEntity> causes2save = totalcauseEntities.GetRange(indexCause, actualEffect.TotalInput);

                    foreach (CauseEntity cause in causes2save)
                    {
                        OperationCausesCollection co = new OperationCausesCollection();
                        co.idOperation = operationId;
                        CauseEffectDataEntity.DataOutput causeData = cause.Data.GetDataOutput();

                        co.idDevice = causeData.entityId;
                        co.Port = causeData.port;
                        co.LastId = causeData.lastId;

                        // Cause type 1 is stored as device type 5; GetWriteCauseCommand maps 5
                        // back to 1.
                        co.deviceType = cause.CauseEffectType == 1 ? (byte)5 : cause.CauseEffectType;

                        //Here obtains the idcausecatalog
                        co.idCauseEffectCatalog = operService.GetCauseEffectCatalogId(causeData.causeEffectValue, co.deviceType, 1);


                        // A cause repeating the operation, device, device type and catalog id of
                        // one already collected is dropped; Port and LastId are not compared.
                        if (!ExistsCause(causesToSave, co))
                            causesToSave.Add(co);

                    }

                    operService.AddOperation(operation, effectObj, causesToSave);

                    countIndex++;

                    indexCause += actualEffect.TotalInput;
                }




                // Changes are committed once, after every operation has been added.
                operService.UpdateAll();

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// True when the list already has an entry with the same operation, device, device type and
        /// catalog id.
        /// </summary>
        private bool ExistsCause(List<OperationCausesCollection> causesToSave, OperationCausesCollection newCause)
        {
            return causesToSave.Where(x => x.idOperation == newCause.idOperation
                && x.idDevice == newCause.idDevice
                && x.deviceType == newCause.deviceType
                && x.idCauseEffectCatalog == newCause.idCauseEffectCatalog).Count() > 0;
        }

        /// <summary>
        /// Builds one write Effect command at offset 0 for two causes, with two effect entities
        /// sharing one device data object and indexed 0 and 1.
        /// </summary>
        private IEnumerable<ICommandData> GetEffectsCommandTest(byte _node, List<Operation> listDevices)
        {
            List<Effect> commandList = new List<Effect>();

          
            Effect command;

            //Add an operation
            command = new Effect(_node, true, 0, 2);

            command.EffectEntityCollection = new List<EffectEntity>();

            EffectEntity entity = new EffectEntity();
            entity.Panel = _node;
            entity.Operator = 1;
            entity.OperationId = 0;
            entity.DelayTimeDay = 10;
            entity.DelayTimeNight = 11;
            entity.EffectFlags = 0;

            //Refer to the device
            entity.CauseEffectType = 0;
            entity.TotalInput = 2;
            entity.IndexInput = 0;

            CauseEffectDataDeviceEntity d1 = new CauseEffectDataDeviceEntity();
            d1.DeviceId = 1;
            d1.Loop = 1;
            d1.CauseEffectType = 0;

            entity.Data = d1;

            command.EffectEntityCollection.Add(entity);


            EffectEntity entity2 = new EffectEntity();
            entity2.Panel = _node;
            entity2.Operator = 1;
            entity2.OperationId = 0;
            entity2.DelayTimeDay = 10;
            entity2.DelayTimeNight = 11;
            entity2.EffectFlags = 0;

            //Refer to the device
            entity2.CauseEffectType = 0;
            entity2.TotalInput = 2;
            entity2.IndexInput = 1;
            entity2.Data = d1;

            command.EffectEntityCollection.Add(entity2);

            commandList.Add(command);



            return commandList;
        }

        /// <summary>
        /// Builds one write Cause command at offset 0 holding a device cause and a zone cause
        /// covering zone 3 only.
        /// </summary>
        private IEnumerable<ICommandData> GetCausesCommandTest(byte _node, List<Operation> listDevices)
        {
            List<Cause> commandList = new List<Cause>();

            //Add an operation
            Cause command = new Cause(_node, true, 0, 2);

            command.CauseEntityCollection = new List<CauseEntity>();

            CauseEntity entity = new CauseEntity();
            entity.Panel = _node;

            //Refer to the device
            entity.CauseEffectType = 0;
            entity.CauseFlags = 0;

            CauseEffectDataDeviceEntity d1 = new CauseEffectDataDeviceEntity();
            d1.DeviceId = 1;
            d1.Loop = 1;
            d1.CauseEffectType = 0;

            entity.Data = d1;

            command.CauseEntityCollection.Add(entity);


            entity = new CauseEntity();
            entity.Panel = _node;

            //Refer to the Zone
            entity.CauseEffectType = 2;
            entity.CauseFlags = 0;

            CauseEffectDataZoneEntity zEntity = new CauseEffectDataZoneEntity();
            zEntity.ZoneStart = 3;
            zEntity.ZoneEnd = 3;
            zEntity.CauseEffectType = 1;

            entity.Data = zEntity;

            command.CauseEntityCollection.Add(entity);



            commandList.Add(command);



            return commandList;
        }

        /// <summary>
        /// Returns a write Effect command with offset 0, count 0 and a null entity collection; it
        /// is appended after the real effect commands.
        /// </summary>
        private Effect GetEffectResetCommand(byte _node)
        {

            Effect command = new Effect(_node, true, 0, 0);
            command.EffectEntityCollection = null;

            EffectEntity entity = new EffectEntity();
            entity.Panel = _node;
            entity.Operator = 1;
            entity.OperationId = 0;
            entity.DelayTimeDay = 0;
            entity.DelayTimeNight = 0;
            entity.EffectFlags = 0;


            //Refer to the device
            entity.CauseEffectType = 0;
            entity.TotalInput = 0;
            entity.IndexInput = 0;
       
                     
            entity.Data = null;
         
            return command;
        }


        /// <summary>
        /// Order matters: the erase goes first, then all causes, then all effects, and both cause
        /// and effect lists walk listOperations in the same order so their offsets line up.
        /// </summary>
        private List<ICommandData> GetWriteCommand(byte _node)
        {
            List<ICommandData> commandList = new List<ICommandData>();

            EntityModel.InitModel();

            List<Operation> listOperations = new OperationService().GetOperations();

            commandList.Add(new CauseEffectErase(_node));

            commandList.AddRange(GetWriteCausesCommand(_node, listOperations));
            commandList.AddRange(GetWriteEffectsCommand(_node, listOperations));


            return commandList;
        }

        private IEnumerable<ICommandData> GetWriteEffectsCommand(byte _node, List<Operation> listOperations)
        {
            List<Effect> commandList = new List<Effect>();

            try
            {

                // The effect offset counts causes, not operations, because each operation sends
                // one effect entity per cause; e.g. operations with 2 and 3 causes give effect
                // commands at offsets 0 and 2.
                short totalCausesSent = 0;

                foreach (Operation operation in listOperations)
                {
                    Effect command = GetWriteEffectCommand(_node, operation, totalCausesSent);

                    commandList.Add(command);

                    totalCausesSent += (short)operation.OperationCausesCollection.Count;

                }

                //We have to append a reset command
                commandList.Add(this.GetEffectResetCommand(_node));

            }
            catch (Exception ex)
            {

                // Any failure, including a missing effect on an operation, is rethrown as an
                // ApplicationException carrying only the original message.
                throw new ApplicationException(string.Format("There was an error sending effects reset command. \r\n\r\n Error:{0}", ex.Message));
            }




            return commandList;

        }

        private IEnumerable<ICommandData> GetWriteCausesCommand(byte _node, List<Operation> listOperations)
        {
            List<Cause> commandList = new List<Cause>();

            try
            {

                // Same offset sequence as the effect commands, so operation n's causes and effects
                // start at the same index.
                short totalCausesSent = 0;

                foreach (Operation operation in listOperations)
                {
                    Cause command = GetWriteCauseCommand(_node, operation, totalCausesSent);

                    commandList.Add(command);

                    totalCausesSent += (short)operation.OperationCausesCollection.Count;

                }
            }
            catch (Exception)
            {

                throw;
            }



            return commandList;

        }

        private Cause GetWriteCauseCommand(byte _node, Operation operation, short totalCausesSent)
        {
            // The cause count is cast to byte, so the count sent wraps above 255.
            Cause command = new Cause(_node, true, totalCausesSent, (byte)operation.OperationCausesCollection.Count);

            command.CauseEntityCollection = new List<CauseEntity>();

            foreach (OperationCausesCollection operationCauses in operation.OperationCausesCollection)
            {
                CauseEntity entity = new CauseEntity();
                entity.Panel = _node;
                entity.CauseFlags = 0;
                // Stored device type 5 is sent as cause type 1; other types pass through
                // unchanged.
                entity.CauseEffectType = operationCauses.deviceType == 5 ? (byte)1 : operationCauses.deviceType;



                // Each cause's catalog id is resolved to the catalog value through a fresh
                // OperationService.
                byte catalogValue = new OperationService().GetCauseEffectCatalogValue(operationCauses.idCauseEffectCatalog);

                // The factory picks the data entity shape from the cause type and fills it from
                // the device, last id, port and catalog value.
                entity.Data = CauseTypeFactory.CreateCauseEffectEntity(entity.CauseEffectType, operationCauses.idDevice, operationCauses.LastId, operationCauses.Port, catalogValue);

                command.CauseEntityCollection.Add(entity);
            }

            return command;
        }

        private Effect GetWriteEffectCommand(byte _node, Operation operation, short totalCausesSent)
        {

            Effect command = new Effect(_node, true, totalCausesSent, (byte)operation.OperationCausesCollection.Count);

            command.EffectEntityCollection = new List<EffectEntity>();

            // One effect entity is written per cause, all identical except IndexInput, and
            // TotalInput holds the cause count that SetOperationObjects uses to slice the cause
            // list.
            byte totalEffects = (byte)operation.OperationCausesCollection.Count;

            for (byte i = 0; i < totalEffects; i++)
            {
                byte operatorItem = operation.operatorItem;

                // A stored operator of 0 is sent as 2.
                if (operation.operatorItem == 0) operatorItem = 2;

                EffectEntity effect = new EffectEntity();
                effect.Panel = _node;
                effect.Operator = operatorItem;
                effect.OperationId = (short)operation.operationId;
                effect.DelayTimeDay = (short)operation.dayTimer;
                effect.DelayTimeNight = (short)operation.nightTimer;
                effect.EffectFlags = operation.flagEffects;
                // Every effect field comes from the first OperationEffects entry; an operation
                // with none makes FirstOrDefault return null and the access throws. Device type 6
                // is sent as type 1.
                effect.CauseEffectType = operation.OperationEffects.FirstOrDefault().deviceType == 6 ? (byte)1 : operation.OperationEffects.FirstOrDefault().deviceType;


                effect.TotalInput = totalEffects;
                effect.IndexInput = i;

                byte catalogValue = new OperationService().GetCauseEffectCatalogValue(operation.OperationEffects.FirstOrDefault().idCauseEffectCatalog);
           
                effect.Data = CauseTypeFactory.CreateCauseEffectEntity(effect.CauseEffectType, operation.OperationEffects.FirstOrDefault().idDevice, operation.OperationEffects.FirstOrDefault().LastId, operation.OperationEffects.FirstOrDefault().Port, catalogValue);

                command.EffectEntityCollection.Add(effect);
            }


            return command;
        }
 

        #region "XML"
        #region Export
        /// <summary>
        /// Deserializes a list of Effect commands from a fixed file path; any failure is rethrown.
        /// </summary>
        private List<Effect> LoadEffectsXML()
        {
            List<Effect> lstEffect = new List<Effect>();

            try
            {
                lstEffect.Clear();

                XmlSerializer serializer = new XmlSerializer(typeof(List<Effect>));

                using (StreamReader reader = new StreamReader("c:\\tmp\\efectos.xml"))
                {
                    lstEffect = (List<Effect>)serializer.Deserialize(reader);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lstEffect;
        }

        /// <summary>
        /// Deserializes a list of Cause commands from a fixed file path; any failure is rethrown.
        /// </summary>
        private List<Cause> LoadCausesXML()
        {
            List<Cause> lstCause = new List<Cause>();

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<Cause>));

                using (StreamReader reader = new StreamReader("c:\\tmp\\causas.xml"))
                {
                    lstCause = (List<Cause>)serializer.Deserialize(reader);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lstCause;
        }

        /// <summary>
        /// Serializes the cause commands to a fixed file path, replacing any existing content.
        /// </summary>
        private void SaveCausesXML(List<Cause> causeTmp)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<Cause>));

                using (StreamWriter reader = new StreamWriter("c:\\causas.xml"))
                {
                    serializer.Serialize(reader, causeTmp);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Serializes the effect commands to a fixed file path, replacing any existing content.
        /// </summary>
        private void SaveEffectsXML(List<Effect> effectTmp)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<Effect>));

                using (StreamWriter reader = new StreamWriter("c:\\efectos.xml"))
                {
                    serializer.Serialize(reader, effectTmp);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
