/*
 * Represents one row of a bundle grid that ties a bundle number to up to four stacks and publishes
 * its state through property-change notifications. An output row keeps its number in slot 4 of its
 * own stack's route bundle configure. An input row reads its number and name from the project's
 * input list, or, for InputEdit, from the manager's work-memory copy. The four IsStackNBundled
 * columns read and write slot 0 of each stack, send receive requests through MainControlProcessor
 * and flag the project as edited. Internal calls add and remove stacks and keep the filled slots
 * packed at the front.
 */
namespace MELDARIA.ALControlLib.Entities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Linq.Expressions;
    using Livet;
    using MELDARIA.ALControlLib.MainControlProcessorSection;
    using MELDARIA.ALControlLib.ProjectParameterSection;

    [Serializable]
    public sealed class CobraNetBundleEntity : NotificationEntityBase
    {
        /// <summary>
        /// Zero is the no-bundle value: every InputNumber fallback returns it, the IsStackNBundled
        /// setters do nothing while the row's number equals it, and a stack whose slot 0 holds it
        /// counts as not bundled.
        /// </summary>
        public const int BUNDLE_NONE = 0;
        public const int BUNDLE_MAX_MULTICAST = 255;
        public const int BUNDLE_MAX_MULTI_UNICAST = 65279;

        /// <summary>
        /// Number of filled stack slots, 0 to 4. The constructor, AddStack, RemoveStack and
        /// ClearStacks keep the added stacks in order below this count and every slot at or above
        /// it null, so the null checks on _stacks also cover columns beyond the count.
        /// </summary>
        private int _stackCount;
        private readonly StackEntity[] _stacks;

        public ushort ID { get; set; }
        public CobraNetBundleEntityManager Manager { get; set; }
        /// <summary>
        /// Zero-based row position; for output rows it also picks which stack holds the row's
        /// number and which column is disabled, and for input rows it picks the entry in the input
        /// information list.
        /// </summary>
        public int Index { get; private set; }
        public int No { get { return this.Index + 1; } }
        public CobraNetBundleType BundleType { get; private set; }

        /// <summary>
        /// Column 1 is enabled when at least one stack is present and the row is either Input or an
        /// Output row other than row 0, whose own stack is stack 1; InputEdit and OutputEdit rows
        /// never enable a column. The other three properties apply the same rule to their own
        /// column. Example: an Output row with Index 1 and three stacks enables columns 1 and 3
        /// only, since column 2 is its own stack and column 4 has no stack.
        /// </summary>
        public bool IsReceiveStack1
        {
            get
            {
                if (this._stackCount < 1)
                {
                    return false;
                }
                if (this.BundleType == CobraNetBundleType.Input)
                {
                    return true;
                }
                if (this.BundleType == CobraNetBundleType.Output)
                {
                    if (this.Index == 0)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            private set {}
        }

        public bool IsReceiveStack2
        {
            get
            {
                if (this._stackCount < 2)
                {
                    return false;
                }
                if (this.BundleType == CobraNetBundleType.Input)
                {
                    return true;
                }
                if (this.BundleType == CobraNetBundleType.Output)
                {
                    if (this.Index == 1)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            private set {}
        }

        public bool IsReceiveStack3
        {
            get
            {
                if (this._stackCount < 3)
                {
                    return false;
                }
                if (this.BundleType == CobraNetBundleType.Input)
                {
                    return true;
                }
                if (this.BundleType == CobraNetBundleType.Output)
                {
                    if (this.Index == 2)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            private set {}
        }

        public bool IsReceiveStack4
        {
            get
            {
                if (this._stackCount < 4)
                {
                    return false;
                }
                if (this.BundleType == CobraNetBundleType.Input)
                {
                    return true;
                }
                if (this.BundleType == CobraNetBundleType.Output)
                {
                    if (this.Index == 3)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            private set {}
        }

        /// <summary>
        /// Output and OutputEdit rows read slot 4 of their own stack's route bundle configure and
        /// map it through GetInputBundleNumber; Input and InputEdit rows return the _bundle of
        /// their input information. A missing stack, configure or information entry yields
        /// BUNDLE_NONE.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        public int InputNumber
        {
            get
            {
                switch (this.BundleType)
                {
                    case CobraNetBundleType.Output:
                    case CobraNetBundleType.OutputEdit:
                        // Only four stack slots exist, so rows at Index 4 or later have no own
                        // stack and report no bundle.
                        if (this.Index >= 4)
                        {
                            return BUNDLE_NONE;
                        }
                        if (this._stacks[this.Index] == null)
                        {
                            return BUNDLE_NONE;
                        }
                        var routeCofigure = this._stacks[this.Index].GetRouteCobraBundleConfigure();
                        if (routeCofigure == null)
                        {
                            return BUNDLE_NONE;
                        }
                        return WorkMemoryCobraBundleManager.GetInputBundleNumber(routeCofigure.GetBundle(4));
                    case CobraNetBundleType.Input:
                    case CobraNetBundleType.InputEdit:
                        var workMemoryInformation = this.GetCobraInputInformation();
                        if (workMemoryInformation == null)
                        {
                            return BUNDLE_NONE;
                        }
                        return workMemoryInformation._bundle;
                    default:
                        return BUNDLE_NONE;
                }
            }
            set
            {
                ProjectParameterSection.CobraInputInformation workMemoryInformation;

                // Only Output and InputEdit rows store a new number; for Input and OutputEdit rows
                // nothing is stored, but the notifications after the switch still fire, while the
                // early returns skip them.
                switch (this.BundleType)
                {
                    case CobraNetBundleType.Output:
                        if (this.Index >= 4)
                        {
                            return;
                        }
                        if (this._stacks[this.Index] == null)
                        {
                            return;
                        }
                        var routeCofigure = this._stacks[this.Index].GetRouteCobraBundleConfigure();
                        if (routeCofigure == null)
                        {
                            return;
                        }
                        // The previous number is read before slot 4 is overwritten, so that rows
                        // showing either the old or the new number can be refreshed below.
                        var latest_bundle =
                            WorkMemoryCobraBundleManager.GetInputBundleNumber(routeCofigure.GetBundle(4));
                        // The cast keeps only the low 16 bits of value, and the number is stored
                        // through TryGetOutputBundleNumber, whereas the getter reads it back
                        // through GetInputBundleNumber.
                        var number = WorkMemoryCobraBundleManager.TryGetOutputBundleNumber((ushort) value);
                        routeCofigure.SetBundle(4, number);

                        var project =
                            MainControlProcessor.GetInstance().Interface.GetProjectEntity();
                        // Each project output row whose number matches the new or the previous
                        // value re-raises its four column properties, since each column's checked
                        // state compares a stack's slot 0 with that row's number; the predicate
                        // runs after SetBundle, so it sees the updated slot.
                        foreach (
                            var item in
                                project.OutputBundles.Where(
                                    bundle => (bundle.InputNumber == value) || (bundle.InputNumber == latest_bundle)))
                        {
                            item.BeginRaisePropertyChanged(() => item.IsStack1Bundled);
                            item.BeginRaisePropertyChanged(() => item.IsStack2Bundled);
                            item.BeginRaisePropertyChanged(() => item.IsStack3Bundled);
                            item.BeginRaisePropertyChanged(() => item.IsStack4Bundled);
                        }
                        // Once the slot has changed, the own stack is sent through
                        // RequestByBundleTx and the project is flagged as edited for presets.
                        MainControlProcessor.GetInstance().Interface.RequestByBundleTx(this._stacks[this.Index]);
                        MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
                        break;

                    case CobraNetBundleType.InputEdit:
                        workMemoryInformation = this.GetWorkMemoryCobraInputInformation();
                        if (workMemoryInformation == null)
                        {
                            return;
                        }
                        // Writes into the manager's work-memory copy, not the project list, and
                        // tells Manager.EditedNumber which row changed.
                        workMemoryInformation._bundle = (ushort) value;
                        if (this.Manager != null)
                        {
                            this.Manager.EditedNumber(this.Index);
                        }
                        break;
                }
                // Every type that reaches this point raises both properties, so the duplicate
                // marker is recomputed against the new number.
                this.BeginRaisePropertyChanged(() => this.InputNumber);
                this.BeginRaisePropertyChanged(() => this.IsDuplicatedBundleNumber);
            }
        }

        public string BundleName
        {
            get
            {
                // Output rows show their own stack's name followed by " Out". OutputEdit rows also
                // reach GetStackOutputBundleName, but it returns an empty string for them.
                switch (this.BundleType)
                {
                    case CobraNetBundleType.Output:
                    case CobraNetBundleType.OutputEdit:
                        return this.GetStackOutputBundleName();

                    case CobraNetBundleType.Input:
                    case CobraNetBundleType.InputEdit:
                        var workMemoryInformation = this.GetCobraInputInformation();
                        if (workMemoryInformation == null)
                        {
                            return string.Empty;
                        }
                        return workMemoryInformation._name;

                    default:
                        return string.Empty;
                }
            }
            set
            {
                ProjectParameterSection.CobraInputInformation workMemoryInformation;

                // Only InputEdit rows can be renamed; for any other type the value is dropped and
                // no notification is raised.
                switch (this.BundleType)
                {
                    case CobraNetBundleType.InputEdit:
                        workMemoryInformation = this.GetWorkMemoryCobraInputInformation();
                        if (workMemoryInformation == null)
                        {
                            return;
                        }
                        workMemoryInformation._name = value;
                        if (this.Manager != null)
                        {
                            this.Manager.EditedName(this.Index);
                        }
                        this.BeginRaisePropertyChanged(() => this.BundleName);
                        this.BeginRaisePropertyChanged(() => this.IsDuplicatedBundleName);
                        break;
                }
            }
        }

        /// <summary>
        /// Both duplicate checks are delegated to the manager and report false while no manager is
        /// attached.
        /// </summary>
        public bool IsDuplicatedBundleNumber
        {
            get
            {
                if (this.Manager == null)
                {
                    return false;
                }
                return this.Manager.IsDuplicateBundleNumber(this.InputNumber);
            }
        }

        public bool IsDuplicatedBundleName
        {
            get
            {
                if (this.Manager == null)
                {
                    return false;
                }
                return this.Manager.IsDuplicateBundleName(this.BundleName);
            }
        }

        /// <summary>
        /// Each column getter asks whether that stack's slot 0 holds this row's number. The setter
        /// does nothing while the row has no number; otherwise it writes or clears slot 0 through
        /// SetStackBundled and has the manager refresh that column for this row. The setters do not
        /// check whether the column is enabled.
        /// </summary>
        public bool IsStack1Bundled
        {
            get { return this.GetStackBundled(0); }
            set
            {
                if (this.InputNumber == BUNDLE_NONE)
                {
                    return;
                }
                this.SetStackBundled(0, (ushort) this.InputNumber, value);
                if (this.Manager != null)
                {
                    this.Manager.Refresh(0, this.Index);
                }
            }
        }

        public bool IsStack2Bundled
        {
            get { return this.GetStackBundled(1); }
            set
            {
                if (this.InputNumber == BUNDLE_NONE)
                {
                    return;
                }
                this.SetStackBundled(1, (ushort) this.InputNumber, value);
                if (this.Manager != null)
                {
                    this.Manager.Refresh(1, this.Index);
                }
            }
        }

        public bool IsStack3Bundled
        {
            get { return this.GetStackBundled(2); }
            set
            {
                if (this.InputNumber == BUNDLE_NONE)
                {
                    return;
                }
                this.SetStackBundled(2, (ushort) this.InputNumber, value);
                if (this.Manager != null)
                {
                    this.Manager.Refresh(2, this.Index);
                }
            }
        }

        public bool IsStack4Bundled
        {
            get { return this.GetStackBundled(3); }
            set
            {
                if (this.InputNumber == BUNDLE_NONE)
                {
                    return;
                }
                this.SetStackBundled(3, (ushort) this.InputNumber, value);
                if (this.Manager != null)
                {
                    this.Manager.Refresh(3, this.Index);
                }
            }
        }

        /// <summary>
        /// All four slots start empty and no manager is attached; a caller sets Manager afterwards
        /// when duplicate checks and edit tracking are needed.
        /// </summary>
        public CobraNetBundleEntity(int index, CobraNetBundleType type)
        {
            this._stackCount = 0;
            this._stacks = new StackEntity[4];
            for (var loop = 0; loop < 4; loop++)
            {
                this._stacks[loop] = null;
            }
            this.Index = index;
            this.BundleType = type;
            this.Manager = null;
        }

        /// <summary>
        /// Changes the row position without raising notifications, which also changes the own-stack
        /// column and the list entry that every getter uses.
        /// </summary>
        internal void SetIndex(int index)
        {
            this.Index = index;
        }

        internal void ClearStacks()
        {
            this._stackCount = 0;
            for (var loop = 0; loop < 4; loop++)
            {
                this._stacks[loop] = null;
            }
        }

        /// <summary>
        /// Appends to the next free slot and refuses a fifth stack by returning false. Raising all
        /// property changes refreshes the columns, number and name, which all depend on the stack
        /// count.
        /// </summary>
        internal bool AddStack(StackEntity entity)
        {
            if (this._stackCount >= 4)
            {
                return false;
            }
            this._stacks[this._stackCount++] = entity;
            this.BeginRaiseAllPropertyChanged();
            return true;
        }

        /// <summary>
        /// Removes the first stack with the given ID and shifts later stacks left so the filled
        /// slots stay packed. Example: stacks A, B, C with B removed become A, C, null, null, and
        /// the count drops to 2. Returns false only when there are no stacks; an ID that is not
        /// found leaves the slots unchanged but still returns true and raises notifications.
        /// </summary>
        internal bool RemoveStack(ushort stack_id)
        {
            if (this._stackCount <= 0)
            {
                return false;
            }
            for (var index = 0; index < this._stackCount; index++)
            {
                if ((this._stacks[index] != null) && (this._stacks[index].ID == stack_id))
                {
                    for (; index < this._stackCount - 1; index++)
                    {
                        this._stacks[index] = this._stacks[index + 1];
                    }
                    for (; index < 4; index++)
                    {
                        this._stacks[index] = null;
                    }
                    this._stackCount--;
                    break;
                }
            }
            this.BeginRaiseAllPropertyChanged();
            return true;
        }

        /// <summary>
        /// There is no bounds check: col_index must be 0 to 3 or the array access throws
        /// IndexOutOfRangeException, and slots past the stack count return null.
        /// </summary>
        internal StackEntity GetStack(int col_index)
        {
            return this._stacks[col_index];
        }

        /// <summary>
        /// Re-raises one column's property only while that column is enabled; returns false for a
        /// disabled column or an index outside 0 to 3.
        /// </summary>
        internal bool Refresh(int col_index)
        {
            if (this.IsColumnEnabled(col_index) == false)
            {
                return false;
            }
            switch (col_index)
            {
                case 0:
                    this.BeginRaisePropertyChanged(() => this.IsStack1Bundled);
                    break;

                case 1:
                    this.BeginRaisePropertyChanged(() => this.IsStack2Bundled);
                    break;

                case 2:
                    this.BeginRaisePropertyChanged(() => this.IsStack3Bundled);
                    break;

                case 3:
                    this.BeginRaisePropertyChanged(() => this.IsStack4Bundled);
                    break;

                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike Refresh, this does not check whether the column is enabled, and it refreshes the
        /// stack's CobraNetInputBoxNumber1 even for an unknown col_index.
        /// </summary>
        internal void RaiseChangedBundledProperty(StackEntity stack, int col_index)
        {
            if ((this._stackCount <= 0) || (stack == null))
            {
                return;
            }
            switch (col_index)
            {
                case 0:
                    this.BeginRaisePropertyChanged(() => this.IsStack1Bundled);
                    break;

                case 1:
                    this.BeginRaisePropertyChanged(() => this.IsStack2Bundled);
                    break;

                case 2:
                    this.BeginRaisePropertyChanged(() => this.IsStack3Bundled);
                    break;

                case 3:
                    this.BeginRaisePropertyChanged(() => this.IsStack4Bundled);
                    break;
            }
            stack.BeginRaisePropertyChanged(() => stack.CobraNetInputBoxNumber1);
        }

        /// <summary>
        /// Only Output rows whose own stack lies within the filled slots get a name; for example, a
        /// stack named Main gives "Main Out".
        /// </summary>
        private string GetStackOutputBundleName()
        {
            if (this.BundleType != CobraNetBundleType.Output)
            {
                return string.Empty;
            }
            if ((this.Index < 0) || (this.Index >= 4) || (this.Index >= this._stackCount))
            {
                return string.Empty;
            }
            var stack = this._stacks[this.Index];
            if (stack == null)
            {
                return string.Empty;
            }
            return string.Format("{0} Out", stack.Name);
        }

        /// <summary>
        /// InputEdit rows read the manager's work-memory copy; every other type reads the project's
        /// live input list at Index and gets null once Index passes its end.
        /// </summary>
        private ProjectParameterSection.CobraInputInformation GetCobraInputInformation()
        {
            switch (this.BundleType)
            {
                case CobraNetBundleType.InputEdit:
                    return this.GetWorkMemoryCobraInputInformation();

                default:
                    if (this.Index >=
                        MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.CobraNetManager.
                            ListCobraInputInformation.Count)
                    {
                        return null;
                    }
                    return
                        MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.CobraNetManager.
                            ListCobraInputInformation[this.Index];
            }
        }

        /// <summary>
        /// Returns null unless this is an InputEdit row whose manager has a work-memory origin and
        /// Index lies inside that origin's list.
        /// </summary>
        private ProjectParameterSection.CobraInputInformation GetWorkMemoryCobraInputInformation()
        {
            if (this.BundleType != CobraNetBundleType.InputEdit)
            {
                return null;
            }
            if (this.Manager == null)
            {
                return null;
            }
            if (this.Manager.WorkMemoryOrigin == null)
            {
                return null;
            }
            if (this.Index >= this.Manager.WorkMemoryOrigin.Configure.ListCobraInputInformation.Count)
            {
                return null;
            }
            return this.Manager.WorkMemoryOrigin.Configure.ListCobraInputInformation[this.Index];
        }

        /// <summary>
        /// A column counts as bundled only when it is enabled, its stack has a route configure, and
        /// slot 0 holds a non-zero number equal to this row's InputNumber.
        /// </summary>
        internal bool GetStackBundled(int col_index)
        {
            if (this.IsColumnEnabled(col_index) == false)
            {
                return false;
            }
            if (this._stacks[col_index] == null)
            {
                return false;
            }
            var routeCofigure = this._stacks[col_index].GetRouteCobraBundleConfigure();
            if (routeCofigure == null)
            {
                return false;
            }
            var bundle = routeCofigure.GetBundle(0);
            if (bundle == BUNDLE_NONE)
            {
                return false;
            }
            if (bundle == this.InputNumber)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// latest_bundle is the row's number at call time and limits clearing: unchecking clears
        /// slot 0 only while the stack still holds this row's number. Example: a stack whose slot 0
        /// is 12, seen from row 7: checking writes 7 and sends a receive request, while unchecking
        /// leaves 12 in place and sends nothing.
        /// </summary>
        private void SetStackBundled(int col_index, ushort latest_bundle, bool value)
        {
            var RequestBundle = false;
            if (this._stacks[col_index] == null)
            {
                return;
            }
            var routeConfigure = this._stacks[col_index].GetRouteCobraBundleConfigure();
            if (routeConfigure == null)
            {
                return;
            }
            var number = routeConfigure.GetBundle(0);
            if (value)
            {
                // The stack is already on this bundle, so the method returns without a request,
                // notifications or the edited flag.
                if (number == (ushort) this.InputNumber)
                {
                    return;
                }
                routeConfigure.SetBundle(0, (ushort) this.InputNumber);
                RequestBundle = true;
            }
            else
            {
                if (number == latest_bundle)
                {
                    routeConfigure.SetBundle(0, BUNDLE_NONE);
                    RequestBundle = true;
                }
            }
            // The request goes out only when slot 0 changed, but the notifications and the project
            // edited flag below run whenever the method gets this far, even for an uncheck that
            // changed nothing.
            if (RequestBundle == true)
            {
                MainControlProcessor.GetInstance().Interface.RequestByBundlePrimaryRx(this._stacks[col_index]);
            }
            this.RaiseChangedBundledProperty(this._stacks[col_index], col_index);
            MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForProject = true;
        }

        /// <summary>
        /// Maps a zero-based column to its IsReceiveStack rule; any other index counts as disabled.
        /// </summary>
        private bool IsColumnEnabled(int col_index)
        {
            switch (col_index)
            {
                case 0:
                    return this.IsReceiveStack1;
                case 1:
                    return this.IsReceiveStack2;
                case 2:
                    return this.IsReceiveStack3;
                case 3:
                    return this.IsReceiveStack4;
                default:
                    return false;
            }
        }
    }
}
