// Stand-in for DevExpress MVVM behaviours (DevExpress.Mvvm.UI.Interactivity), which no registry serves: a
// behaviour put in Interaction.Behaviors is attached to its host, which calls OnAttached.
using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    public abstract class Behavior : DependencyObject
    {
        internal abstract void Attach(DependencyObject host);
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        protected virtual void OnAttached()
        {
        }

        internal override void Attach(DependencyObject host)
        {
            AssociatedObject = (T)host;
            OnAttached();
        }
    }

    public static class Interaction
    {
        public static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached("Behaviors",
            typeof(ObservableCollection<Behavior>), typeof(Interaction));

        public static ObservableCollection<Behavior> GetBehaviors(DependencyObject host)
        {
            ObservableCollection<Behavior> behaviors = (ObservableCollection<Behavior>)host.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new ObservableCollection<Behavior>();
                // Only added behaviours are attached. Unlike DevExpress, removing a behaviour
                // never detaches it, and there is no OnDetaching.
                behaviors.CollectionChanged += (sender, e) =>
                {
                    if (e.NewItems != null)
                    {
                        foreach (Behavior behavior in e.NewItems)
                        {
                            behavior.Attach(host);
                        }
                    }
                };
                host.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
