/*
 * Keeps a project's speakers in a synchronized list and hands out speaker ids for them. Every list
 * operation locks the collection's SyncRoot, including the loops that apply presets or steering to
 * every speaker in a circle or stack. GetSpeakerId advances a counter, skips the reserved values,
 * and calls ListFind until it reaches an id no listed speaker uses. SetDefault resets the counter
 * and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    public sealed class SpkManager
    {
        //-----------------------------------
        //定数
        //-----------------------------------
        //共通
        const ushort ID_COUNTER_DEFAULT = 0;

        //SpeakerId
        const ushort ID_INVALID = UInt16.MaxValue;
        /// <summary>
        /// Ids 0 and UInt16.MaxValue are never issued, so GetSpeakerId only returns values from
        /// ID_MIN up to 65534.
        /// </summary>
        const ushort ID_DISABLE = 0;
        const ushort ID_MIN = 1;

        //-----------------------------------
        //プロパティ
        //-----------------------------------
        //共通
        public ushort _idCounter {
            // Holds the id most recently issued by GetSpeakerId; with the default of 0 the first
            // call returns 1.
            get;
            set;
        }

        //リスト
        public SynchronizedCollection<SpkInformation> ListSpkInformation {
            get;
            private set;
        }



        //-----------------------------------
        //プロパティ - 算出
        //-----------------------------------
        public bool IsLinkedAny {
            get {
                // Returns false for an empty list without taking the lock.
                if(this.ListSpkInformation.Count <= 0) {
                    return false;
                }

                // Skips null entries and reports true as soon as any speaker's LinkSpkInformation
                // has IsLinked set.
                lock(this.ListSpkInformation.SyncRoot) {
                    return (
                        from spk in this.ListSpkInformation
                        where spk != null
                        select spk.LinkSpkInformation  into linkSpk
                        select linkSpk   	
                    ).Any(linkSpk => linkSpk.IsLinked);
                }
            }
        }

        //-----------------------------------
        //パブリック メソッド
        //-----------------------------------
        //コンストラクタ
        public SpkManager() {
            this.ListSpkInformation = new SynchronizedCollection<SpkInformation>();

            this.SetDefault();
        }

        //共通
        public void SetDefault() {
            this._idCounter = ID_COUNTER_DEFAULT;

            this.ListClear();
        }

        //リスト
        public bool ListAdd(SpkInformation Item) {
            if(Item == null) {
                return false;
            }

            lock(this.ListSpkInformation.SyncRoot) { 
                this.ListSpkInformation.Add(Item);
            }

            return true;
        }

        public bool ListRemove(SpkInformation Item) {
            // Returns true for any non-null item, even when the item was not in the list.
            if(Item == null) {
                return false;
            }

            lock(this.ListSpkInformation.SyncRoot) {
                this.ListSpkInformation.Remove(Item);
            }

            return true;
        }

        public SpkInformation ListFind(ushort key) {
            lock (this.ListSpkInformation.SyncRoot) {
                for (int i = 0; i < this.ListSpkInformation.Count; i++) {
                    // Returns the first entry whose _idx equals the key, or null if none matches.
                    if (this.ListSpkInformation[i]._idx == key) {
                        return this.ListSpkInformation[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Removes only the first speaker with the matching _idx and returns false when no entry
        /// matches.
        /// </summary>
        public bool RemoveSpeaker(ushort key) {
            lock (this.ListSpkInformation.SyncRoot) {
                for (int i = 0; i < this.ListSpkInformation.Count; i++) {
                    SpkInformation spk = this.ListSpkInformation[i];
                    if(spk != null && spk._idx == key) {
                        this.ListSpkInformation.Remove(spk);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the preset to every speaker whose _circle matches, not just the first one.
        /// </summary>
        public void LoadPreset(ushort circle_id, ushort preset_number) {
            lock(this.ListSpkInformation.SyncRoot) {
                for(int i = 0; i < this.ListSpkInformation.Count; i++) {
                    SpkInformation spk = this.ListSpkInformation[i];
                    if (spk != null && spk._circle == circle_id) {
                        spk.LoadPreset(preset_number);
                    }
                }
            }
            
        }

        public void StorePreset(ushort circle_id, ushort preset_number, ulong dt) {
            lock (this.ListSpkInformation.SyncRoot) {
                for (int i = 0; i < this.ListSpkInformation.Count; i++) {
                    SpkInformation spk = this.ListSpkInformation[i];
                    if (spk != null && spk._circle == circle_id) {
                        spk.StorePreset(preset_number, dt);
                    }
                }
            }
        }

        /// <summary>
        /// Runs LoadPreset while already holding SyncRoot; this works because C# locks are
        /// reentrant for the thread that owns them.
        /// </summary>
        public void TrashPreset(ushort circle_id, ushort preset_number) {
            lock(this.ListSpkInformation.SyncRoot) {
                this.LoadPreset(circle_id, preset_number);
            }
        }

        public void LoadSteering(ushort stack_id, ushort preset_number) {
            lock(this.ListSpkInformation.SyncRoot) {
                // Calls LoadSteering on each speaker whose _stack equals stack_id.
                foreach(SpkInformation spk in from spk in this.ListSpkInformation where spk._stack == stack_id select spk) {
                    spk.LoadSteering(preset_number);
                }
            }
        }

        /// <summary>
        /// The lock is held across the whole search, and ListFind takes the same lock again on the
        /// same thread, which C# allows. Example: with the counter at 5 and id 6 already in use,
        /// the loop tries 6, finds it taken, then returns 7.
        /// </summary>
        public ushort GetSpeakerId() {
            lock(this.ListSpkInformation.SyncRoot) {
                do {
                    this._idCounter++;

                    // Example: with the counter at 65534 the increment gives 65535, which equals
                    // ID_INVALID, so the counter restarts at 1.
                    if(this._idCounter == ID_DISABLE || this._idCounter == ID_INVALID) {
                        this._idCounter = ID_MIN;
                    }
                } while(this.ListFind(this._idCounter) != null);

                return this._idCounter;
            }
        }

        //---------------------------------------
        //プライベート メソッド
        //---------------------------------------
        private void ListClear() {
            // Clears under the same lock as the other list operations.
            lock(this.ListSpkInformation.SyncRoot) {
                this.ListSpkInformation.Clear();
            }
        }
    }
}
