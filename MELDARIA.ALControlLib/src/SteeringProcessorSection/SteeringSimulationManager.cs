/*
 * Keeps at most one steering simulation processor per stack ID in a lock-guarded list. Processors
 * enter the list only through GetSteeringSimulationProcessor, which looks up and creates under one
 * lock. Because of that, no stack ID appears twice and the SingleOrDefault lookups match at most
 * one entry. FindByStack only looks, the remove method drops one stack's entry, and Clear empties
 * the list.
 */
using System.Collections.Generic;
using System.Linq;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    public  sealed class SteeringSimulationManager
    {
        private readonly object _lock = new object();
        private readonly List<SteeringSimulationProcessor> _manager = new List<SteeringSimulationProcessor>();

        public void Clear()
        {
            lock (this._lock)
            {
                _manager.Clear();
            }
        }

        /// <summary>
        /// Returns null when stack_id has no processor, and never creates one.
        /// </summary>
        public SteeringSimulationProcessor FindByStack(ushort stack_id)
        {
            SteeringSimulationProcessor found;
            lock (this._lock)
            {
                found = _manager.SingleOrDefault(proc => proc.StackID == stack_id);
            }
            return found;
        }

        /// <summary>
        /// Because lookup and Add share one lock, two threads asking for the same new stack both
        /// receive the same instance.
        /// </summary>
        public SteeringSimulationProcessor GetSteeringSimulationProcessor(ushort stack_id)
        {
            SteeringSimulationProcessor simlator = null;
            lock (this._lock)
            {
                simlator = this._manager.SingleOrDefault(proc => proc.StackID == stack_id);
                if (simlator != null)
                {
                    return simlator;
                }

                simlator = new SteeringSimulationProcessor(stack_id);
                _manager.Add(simlator);
                return simlator;
            }
        }

        public bool RemoveSteeringSimulationProcessor(ushort stack_id)
        {
            SteeringSimulationProcessor simlator = null;

            lock (this._lock)
            {
                simlator = this._manager.SingleOrDefault(proc => proc.StackID == stack_id);
                if (simlator == null)
                {
                    return false;
                }

                return this._manager.Remove(simlator);
            }
        }
    }
}
