using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WpfUserControlLib.Domain;
using WpfUserControlLib.Domain.Enums;
using WpfUserControlLib.Tree;

namespace WpfUserControlLib.ViewModel.List
{
    /// <summary>
    /// An operation as the edition panel or a list row shows it: its causes, operator and effect.
    /// </summary>
    public class OperationViewModel : ViewModelBase
    {
        public Operation Model { get; private set; }

        public OperationMode Mode { get; private set; }

        public ObservableCollection<CauseViewModel> Causes { get; private set; }

        public EffectViewModel EffectVM { get; private set; }

        public OperatorViewModel OperatorVM { get; private set; }

        public int OperationId
        {
            get { return Model.OperationId; }
            set
            {
                Model.OperationId = value;
                NotifyPropertyChanged("OperationId");
            }
        }

        public OperationViewModel(Operation operation, OperationMode mode)
        {
            Model = operation;
            Mode = mode;
            Causes = new ObservableCollection<CauseViewModel>(operation.Causes.Select(x => new CauseViewModel(x)));
            EffectVM = new EffectViewModel(operation.EffectItem);
            OperatorVM = new OperatorViewModel(operation.OperatorItem);
        }

        /// <summary>
        /// The causes in order, each device, type and catalog entry once.
        /// </summary>
        public List<CauseViewModel> GetCausesWithNoRepetitions()
        {
            return Causes.GroupBy(x => new { x.Model.Id, x.Model.Type, Catalog = x.Model.SelectedCauseEffect == null ? 0 : x.Model.SelectedCauseEffect.Id })
                         .Select(x => x.First()).ToList();
        }

        /// <summary>
        /// A copy to edit without changing this operation.
        /// </summary>
        public OperationViewModel Clone(OperationMode mode)
        {
            Operation copy = new Operation
            {
                Id = Model.Id,
                OperationId = Model.OperationId,
                Causes = Causes.Select(x => (Cause)x.Model.Copy()).ToList(),
                EffectItem = EffectVM.Model == null ? null : (Effect)EffectVM.Model.Copy(),
                OperatorItem = OperatorVM.Model.Copy()
            };
            return new OperationViewModel(copy, mode);
        }

        /// <summary>
        /// A node dragged from a cause tree (Inputs) becomes a cause, one from an effect tree
        /// (Outputs) the effect, with the first entry of its type's catalog chosen. LastId is the
        /// zone for a zone and the one-based number of a local input or output.
        /// </summary>
        public void Drop(TreeNode node, Hashtable catalogs)
        {
            CauseEffectType type;
            switch (node.Type)
            {
                case TreeItemType.Point: type = CauseEffectType.SingleEvent; break;
                case TreeItemType.Zone: type = CauseEffectType.Zone; break;
                case TreeItemType.Panel: type = CauseEffectType.Panel; break;
                case TreeItemType.Input: type = CauseEffectType.Input; break;
                case TreeItemType.Output: type = CauseEffectType.Output; break;
                default: return;
            }

            CauseEffectItem item = node.Mode == TreeItemMode.Outputs ? (CauseEffectItem)new Effect() : new Cause();
            item.Id = node.Id.ToString();
            item.Description = node.Text;
            item.ToolTipDescription = node.ToolTip;
            item.Type = type;
            item.LastId = type == CauseEffectType.Zone ? node.Id : (type == CauseEffectType.Input || type == CauseEffectType.Output ? node.Id + 1 : 0);
            item.Catalog = (List<CauseCatalogItem>)catalogs[type];
            item.SelectedCauseEffect = item.Catalog.FirstOrDefault();

            if (item is Effect)
            {
                EffectVM.Model = (Effect)item;
            }
            else
            {
                Causes.Add(new CauseViewModel((Cause)item));
            }
        }
    }
}
