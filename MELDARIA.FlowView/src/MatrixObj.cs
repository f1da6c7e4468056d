/*
 * Represents a stack's mixer matrix as a control object that can be reset, copied and pasted.
 * ClearData and PasteData walk every matrix entity of the stack, update it locally, then send it
 * to the main control processor twice, with the values 1 and 2. SerializeData returns the matrix
 * configuration used as the copy payload that PasteData accepts.
 */
using System;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.CommonLib.Linq;
using MELDARIA.D2K.Data;

namespace MELDARIA.FlowView
{
    [Serializable]
    public sealed class MatrixObj : ALControlBase
    {
        private readonly StackEntity _stack;

        public MatrixObj(StackEntity stack)
        {
            // Null is rejected here, so the other members can dereference _stack.
            if (stack == null)
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => stack));

            _stack = stack;
        }


        public sealed override void ClearData()
        {
            if (_stack == null) return;

            foreach (var item in _stack.MixerMatrixEntities)
            {
                item.SetDefault();

                //クロスポイントにデフォルトを送る
                // 一個でフランクのmuteを送ればよいが、安全のためにクロスポイント側も送る
                MainControlProcessor.GetInstance().Interface.RequestByMixerMatrix(item, (int)item.Attribute1, 1);
                MainControlProcessor.GetInstance().Interface.RequestByMixerMatrix(item, (int)item.Attribute1, 2);
            }
        }

        public override object SerializeData()
        {
            // The returned object is of the configuration type that PasteData type-checks for,
            // which lets a copied matrix be pasted onto another matrix object.
            return _stack.GetStackInformation().RoutingManager.RoutingConfigure.RouteMixerConfigure.MixerMatrixConfigure;
        }

        public override bool PasteData(object data)
        {
            // 型チェック
            var copiedData = data as MELDARIA.ALControlLib.ProjectParameterSection.MixerMatrixConfigure;
            // A payload of any other type, or null, returns false before any entity is changed or
            // sent.
            if (copiedData == null) return false;

            var success = false;
            foreach (var item in _stack.MixerMatrixEntities)
            {
                // With |= the result is true if at least one entity copied successfully; every
                // entity is still sent whatever its own result.
                success |= item.Copy(copiedData);

                //クロスポイントに送る
                // 一個でフランクのmuteを送ればよいが、安全のためにクロスポイント側も送る
                MainControlProcessor.GetInstance().Interface.RequestByMixerMatrix(item, (int)item.Attribute1, 1);
                MainControlProcessor.GetInstance().Interface.RequestByMixerMatrix(item, (int)item.Attribute1, 2);
            }
            return success;
        }
    }
}
