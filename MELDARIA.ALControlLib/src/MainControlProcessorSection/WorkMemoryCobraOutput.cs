/*
 * Keeps a working copy of every stack's static Cobra bundle and output-selector routing settings,
 * keyed by stack id, so they can be edited apart from the project and written back later. Load
 * snapshots copies from each stack, the Get methods hand out those copies for editing, and Store
 * copies them back into the same stacks.
 */
using System.Collections.Generic;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    public sealed class WorkMemoryCobraOutput
    {
        private readonly Dictionary<ushort, RouteCobraBundleConfigure> _bundleWork
            = new Dictionary<ushort, RouteCobraBundleConfigure>();

        private readonly Dictionary<ushort, RouteOutputSletectorConfigure> _outputWork
            = new Dictionary<ushort, RouteOutputSletectorConfigure>();

        public void Load(StackManager stackManager)
        {
            // Clearing first lets Load be repeated; a stack id seen twice in one pass would make
            // Add throw.
            _bundleWork.Clear();
            _outputWork.Clear();
            foreach (var stack in stackManager.ListStackInformation)
            {
                var config = stack.RoutingManager.RoutingPresetManager.RoutingStaticConfigure;

                var bundle = new RouteCobraBundleConfigure();
                bundle.Copy(config.RouteCobraBundleConfigure);
                _bundleWork.Add(stack._id, bundle);

                var output = new RouteOutputSletectorConfigure();
                output.Copy(config.RouteOutputSletectorConfigure);
                _outputWork.Add(stack._id, output);
            }
        }

        public void Store(StackManager stackManager)
        {
            foreach (var stack in stackManager.ListStackInformation)
            {
                var config = stack.RoutingManager.RoutingPresetManager.RoutingStaticConfigure;

                // Every stack must have been present at the last Load, or the dictionary lookup
                // throws KeyNotFoundException.
                config.RouteCobraBundleConfigure.Copy(_bundleWork[stack._id]);
                config.RouteOutputSletectorConfigure.Copy(_outputWork[stack._id]);
            }
        }

        public RouteCobraBundleConfigure GetBundleConfigure(ushort stack_id)
        {
            // Returns the working object itself, not a copy, so changes made through it are kept
            // until Store.
            return _bundleWork[stack_id];
        }

        public RouteOutputSletectorConfigure GetOutputSletectorConfigure(ushort stack_id)
        {
            return _outputWork[stack_id];
        }
    }
}
