/*
 * Builds the data of an effect command for a node and reads effect entries back from the answer.
 * GetData lays out a 4-byte head of origin (two bytes), effect count and a zero byte, then, for a
 * set with a collection, one fixed-size slot per entry. GetFrame writes that data into Frame
 * before returning it, so the properties must be set before GetFrame is called. Once an answer has
 * filled Frame.Response, GetResponseData cuts it into EffectEntity slots starting at offset 10.
 */
using EvolutionProtocolDomain.Entities;
using System;
using System.Collections.Generic;
using System.Text;

namespace EvolutionProtocolDomain.Commands
{
    public class Effect : CommandData
    {
        #region Properties

        public short Origin { get; set; }

        public byte EffectCount { get; set; }

        public List<EffectEntity> EffectEntityCollection { get; set; }

        #endregion

        #region Constructors

        public Effect()
        {

        }

        public Effect(byte _node, bool _set, short origen, byte effectCount)
            :base(_node, _set, QueryType.QRY_EFFECT)
        {
            this.Origin = origen;
            this.EffectCount = effectCount;

            
        }
        #endregion

        public override byte GetQueryType()
        {
            return QueryType.QRY_EFFECT;
        }

        public override bool GetSet()
        {
            return this.Set;
        }

        public override byte[] GetData()
        {
            byte[] returnValue = new byte[0];

            // An EffectCount above MAX_EFFECTS_LENGTH yields the empty array, with no header at
            // all.
            if (this.EffectCount <= CommandConfiguration.MAX_EFFECTS_LENGTH)
            {                
                // Example: EffectCount 3 gives 3 * MAX_EFFECTS_LENGTH + 4 bytes, with entry k
                // starting at 4 + k * MAX_EFFECTS_LENGTH.
                int header = CommandConfiguration.MAX_EFFECTS_LENGTH * this.EffectCount + 4; //4 del header
                
                if ((!this.Set) || EffectEntityCollection==null)
                    header = 4; //Header
           
                // BitConverter follows the machine's byte order, so on little-endian platforms
                // byte 0 holds the low byte of Origin.
                byte[] originBytes = BitConverter.GetBytes(this.Origin);                

                returnValue = new byte[header];
                returnValue[0] = originBytes[0]; //Origin
                returnValue[1] = originBytes[1];
                returnValue[2] = this.EffectCount;
                returnValue[3] = 0; //Reserved

                if ((this.Set)&&(this.EffectEntityCollection!=null))
                {
                    int startIndex = 4;
                    // Null entries are skipped without taking a slot, so later entries move up and
                    // trailing slots stay zero. More non-null entries than EffectCount make
                    // Array.Copy throw, and each GetEffectBytes result must hold at least
                    // MAX_EFFECTS_LENGTH bytes.
                    foreach (EffectEntity effect in this.EffectEntityCollection)
                    {
                        if (effect != null)
                        {
                            Array.Copy(effect.GetEffectBytes(), 0, returnValue, startIndex, CommandConfiguration.MAX_EFFECTS_LENGTH);
                            startIndex = startIndex + CommandConfiguration.MAX_EFFECTS_LENGTH;
                        }
                    }
                }               
            }

            return returnValue;
        }

        public override byte[] GetResponse()
        {
            byte[] returnValue = new byte[0];

            if (!this.Set)
                returnValue = this.Frame.Response;

            return returnValue;
        }

        public override EvolutionTrama GetFrame()
        {
            this.Frame.Data = GetData();
            return this.Frame;
        }

        public override bool GetNeedAnswer()
        {
            return true;
        }

        public List<EffectEntity> GetResponseData()
        {
            List<EffectEntity> returnList = new List<EffectEntity>();

            // Reading stops at the first slot with a disallowed operator, so the list may be
            // shorter than EffectCount. A response shorter than 10 + EffectCount *
            // MAX_EFFECTS_LENGTH makes Array.Copy throw.
            for (int i = 0; i < EffectCount; i++)
            {
                byte[] originalEffectFrame = new byte[CommandConfiguration.MAX_EFFECTS_LENGTH];
                Array.Copy(Frame.Response, 10 + i * CommandConfiguration.MAX_EFFECTS_LENGTH, originalEffectFrame, 0, CommandConfiguration.MAX_EFFECTS_LENGTH);
                EffectEntity effentity = new EffectEntity(originalEffectFrame);
                if ((effentity.Operator!=1)&&(effentity.Operator!=2)) //0x01 and 0x02 are the only allowed values
                    break;
                returnList.Add(effentity);
            }

            return returnList;
        }
    }
}
