// Stands in for Prism 4's Microsoft.Practices.Prism.Modularity.IModule (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// A module; the bootstrapper calls <see cref="Initialize"/> once, after the shell is shown.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }
}
