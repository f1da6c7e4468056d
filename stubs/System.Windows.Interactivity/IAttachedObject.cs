// Stands in for System.Windows.Interactivity's IAttachedObject (the Blend SDK's Interactivity library is not
// served by any registry here): this project's own replacement.
namespace System.Windows.Interactivity
{
    /// <summary>An object that can be attached to one element at a time.</summary>
    public interface IAttachedObject
    {
        /// <summary>The element this object is attached to.</summary>
        DependencyObject AssociatedObject { get; }

        /// <summary>Attaches to <paramref name="dependencyObject"/>.</summary>
        void Attach(DependencyObject dependencyObject);

        /// <summary>Detaches from the current element.</summary>
        void Detach();
    }
}
