/*
 * Groups stacks and their presets under one link ID and defines the managers that hold them.
 * StackLinkEntity owns a StackEntityManager and a PresetEntityManager and fills the preset manager
 * with numbered presets at construction. Its permission properties combine the online state with
 * security locks read from the project parameters. SecurityPresetEntityManager and
 * PresetEntityManager keep lock-guarded lists behind read-only wrappers, so readers see changes
 * but modify only through manager methods. IsAdvancedMode and SetMuteAll apply a value to each
 * stack in the link.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    public sealed class StackLinkEntity : NotificationEntityBase
    {
        public ushort ID { get; private set; }
        internal readonly StackEntityManager _stackManager;
        internal readonly PresetEntityManager _presetManager;
        /// <summary>
        /// Null when the link holds no stacks; otherwise the first stack in manager order.
        /// </summary>
        public StackEntity FirstStackEntity
        {
            get
            {
                if (_stackManager.Collection.Count <= 0)
                {
                    return null;
                }

                return _stackManager.Collection[0];
            }
        }
        public ReadOnlyObservableCollection<StackEntity> StackEntities
        {
            get
            {
                return _stackManager.Collection;
            }
        }
        public ReadOnlyCollection<PresetEntity> PresetEntities
        {
            get
            {
                return _presetManager.Collection;
            }
        }
        /// <summary>
        /// Adding is refused while online or when the change-items lock is active. Otherwise it is
        /// allowed while the stack count is below SYS_STACK_MAX.
        /// </summary>
        public bool CanAddStack
        {
            get
            {
                if (MainControlProcessor.GetInstance().Interface.GetIsOnline())
                {
                    return false;
                }

                if(IsSecurityLockedChangeItems)
                {
                    return false;
                }

                return StackEntities.Count < Common.Constant.SYS_STACK_MAX;
            }
        }
        /// <summary>
        /// Same online and security checks as CanAddStack, but with no count limit.
        /// </summary>
        public bool CanDeleteStack
        {
            get
            {
                if (MainControlProcessor.GetInstance().Interface.GetIsOnline())
                {
                    return false;
                }

                if (IsSecurityLockedChangeItems)
                {
                    return false;
                }

                return true;
            }
        }
        /// <summary>
        /// Any exception raised while walking the parameter or security chain is swallowed, and the
        /// item is reported as not locked.
        /// </summary>
        public bool IsSecurityLockedChangeItems
        {
            get
            {
                try
                {
                    MELDARIA.ALControlLib.ProjectParameterSection.SecurityConfigure sec_config = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SecurityManager.SecurityConfigure;
                    return MainControlProcessor.GetInstance().Interface.SecurityProcessor.IsSecurityLocked(sec_config._chgitems);
                }
                catch
	            {
                    return false;
	            }
            }
        }
        /// <summary>
        /// Same lookup and exception handling as IsSecurityLockedChangeItems, using the item-name
        /// lock setting.
        /// </summary>
        public bool IsSecurityLockedChangeUnitName
        {
            get
            {
                try
                {
                    MELDARIA.ALControlLib.ProjectParameterSection.SecurityConfigure sec_config = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SecurityManager.SecurityConfigure;
                    return MainControlProcessor.GetInstance().Interface.SecurityProcessor.IsSecurityLocked(sec_config._chgitemname);
                }
                catch
	            {
                    return false;
	            }
            }
        }
        /// <summary>
        /// Same pattern, using the beam-steering lock setting.
        /// </summary>
        public bool IsSecurityLockedChangeSteering
        {
            get
            {
                try
                {
                    MELDARIA.ALControlLib.ProjectParameterSection.SecurityConfigure sec_config = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SecurityManager.SecurityConfigure;
                    return MainControlProcessor.GetInstance().Interface.SecurityProcessor.IsSecurityLocked(sec_config._beamsteering);
                }
                catch
	            {
                    return false;
	            }
            }
        }
        /// <summary>
        /// Reads true if any stack is in preset mode and false for an empty link. Setting writes
        /// the value to every stack in the link.
        /// </summary>
        public bool IsAdvancedMode
        {
            get
            {
                return _stackManager.Collection.Any((stack) =>
                {
                    return stack.IsPresetMode;
                });
            }
            set
            {
                foreach (StackEntity item in _stackManager.Collection)
                {
                    item.IsPresetMode = value;
                }
            }
        }

        /// <summary>
        /// Creates exactly MAX_PRESET presets, passing the 1-based numbers 1 through MAX_PRESET
        /// along with this link as owner.
        /// </summary>
        public StackLinkEntity(ushort id)
        {
            ID = id;
            _stackManager = new StackEntityManager();
            _presetManager = new PresetEntityManager();
            for (int i = 0; i < PresetEntity.MAX_PRESET; i++)
            {
                PresetEntity preset = new PresetEntity(this, i + 1);
                _presetManager.Add(preset);
            }
        }

        /// <summary>
        /// Looks up this link's project parameters in the circle manager by ID.
        /// </summary>
        public ProjectParameterSection.CircleInformation GetStackLinkInformation()
        {
            return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.CircleManager.ListFind(ID);
        }

        /// <summary>
        /// Returns true regardless of what the stack manager does with the entity.
        /// </summary>
        public bool AddStack(StackEntity stack)
        {
            _stackManager.Add(stack);

            return true;
        }

        public bool RemoveStack(StackEntity stack)
        {
            return _stackManager.Remove(stack);
        }

        public bool RemoveStack(ushort stack_id)
        {
            return _stackManager.Remove(stack_id);
        }

        public void ClearStacks()
        {
            _stackManager.Clear();
        }

        public StackEntity FindStack(ushort id)
        {
            return _stackManager.Find(id);
        }

        /// <summary>
        /// Sets IsMuteAll on each stack currently in the link.
        /// </summary>
        public void SetMuteAll(bool is_mute)
        {
            foreach (var item in StackEntities)
            {
                item.IsMuteAll = is_mute;
            }
        }
    }
    /// <summary>
    /// Add and Remove return false only for a null entity. Remove returns true even when the entity
    /// was not in the list.
    /// </summary>
    public sealed class SecurityPresetEntityManager
    {
        private readonly object _syncRoot = new object();
        private readonly ObservableCollection<SecurityPresetEntity> _securityPresetEntities;
        public ReadOnlyObservableCollection<SecurityPresetEntity> Collection { get; private set; }

        public SecurityPresetEntityManager()
        {
            _securityPresetEntities = new ObservableCollection<SecurityPresetEntity>();
            Collection = new ReadOnlyObservableCollection<SecurityPresetEntity>(_securityPresetEntities);
        }

        public void Clear()
        {
            lock (_syncRoot)
            {
                _securityPresetEntities.Clear();
            }
        }

        public bool Add(SecurityPresetEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            lock (_syncRoot)
            {
                _securityPresetEntities.Add(entity);
            }

            return true;
        }
        public bool Remove(SecurityPresetEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            lock(_syncRoot)
            {
                _securityPresetEntities.Remove(entity);
            }

            return true;
        }
    }
    public sealed class PresetEntityManager
    {
        private readonly object _syncRoot = new object();
        private readonly List<PresetEntity> _presetEntities;
        public ReadOnlyCollection<PresetEntity> Collection { get; private set; }
        /// <summary>
        /// Starts as null and is only assigned from outside this class.
        /// </summary>
        public MainControlProcessorSection.WorkMemoryPresetConfigure WorkMemoryOrigin { get; set; }
        /// <summary>
        /// One edit flag per preset slot, sized MAX_PRESET at construction.
        /// </summary>
        public bool[] IsPresetNameEdit { get; private set; }

        public PresetEntityManager()
        {
            _presetEntities = new List<PresetEntity>();
            Collection = new ReadOnlyCollection<PresetEntity>(_presetEntities);
            WorkMemoryOrigin = null;
            IsPresetNameEdit = new bool[PresetEntity.MAX_PRESET];
        }

        public void Clear()
        {
            lock (_syncRoot)
            {
                ClearCollection();
            }
        }

        public bool Add(PresetEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            lock (_syncRoot)
            {
                _presetEntities.Add(entity);
            }

            return true;
        }
        public bool Remove(PresetEntity entity)
        {
            if(entity == null)
            {
                return false;
            }

            lock (_syncRoot)
            {
                _presetEntities.Remove(entity);
            }

            return true;
        }
        /// <summary>
        /// Linear search by preset number that skips null entries and returns the first match, or
        /// null when none matches.
        /// </summary>
        public PresetEntity Find(ushort id)
        {
            lock (_syncRoot)
            {
                int count = _presetEntities.Count;
                PresetEntity item = null;
                for (int i = 0; i < count; i++)
                {
                    item = _presetEntities[i];
                    if (item != null)
                    {
                        if (item.No == id)
                        {
                            return item;
                        }
                    }
                }

                return null;
            }
        }
        /// <summary>
        /// Resets every name-edit flag to false.
        /// </summary>
        public void ClearEditFlag()
        {

            for (int i = 0; i < PresetEntity.MAX_PRESET; i++)
            {
                IsPresetNameEdit[i] = false;
            }
        }

        /// <summary>
        /// An empty name is never a duplicate, and a preset number outside 1 through MAX_PRESET
        /// returns false. Otherwise the name is a duplicate when any other preset has exactly the
        /// same name (case-sensitive). For example, with "A" on presets 1 and 2, checking ("A", 1)
        /// gives true; if only preset 2 is named "A", checking ("A", 2) gives false.
        /// </summary>
        public bool IsDuplicateName(string name, int preset_no)
        {
            if (name.Length <= 0)
            {
                return false;
            }

            if (preset_no < 1 || preset_no > PresetEntity.MAX_PRESET)
            {
                return false;
            }

            lock (_syncRoot)
            {
                int count = _presetEntities.Count;
                PresetEntity item = null;
                bool result = false;
                for (int i = 0; i < count; i++)
                {
                    item = _presetEntities[i];
                    if (item != null)
                    {
                        if (item.No != preset_no)
                        {
                            if (item.Name == name)
                            {
                                result = true;

                                break;
                            }
                        }
                    }
                }

                return result;
            }
        }
        /// <summary>
        /// Expects the caller to hold the lock, as Clear does.
        /// </summary>
        private void ClearCollection()
        {
            _presetEntities.Clear();
        }
    }
}
