/*
 * On load, merges the attached ribbon into the main window's ribbon named "ribbonControl", so a
 * hosted view's ribbon pages appear there.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Ribbon;
using System.Windows;
using System.Windows.Media;

namespace Fatturo.Classes
{
    public class RibbonMergeBehaviour : Behavior<RibbonControl>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            DependencyObject obj = AssociatedObject;
            // Walks up the visual tree to the nearest Window; without one the loop ends at null
            // and nothing is merged.
            do   {
                obj = VisualTreeHelper.GetParent(obj);
            }   while (!(obj is Window) && obj != null);

            if (obj != null)
            {
                RibbonControl tarRibbon = (RibbonControl)(obj as MainWindow).FindName("ribbonControl");
                // Unmerging first clears earlier merges, since Loaded can fire again when the view
                // is reloaded.
                tarRibbon.UnMerge();

                tarRibbon.SelectedPageOnMerging = SelectedPageOnMerging.SelectedPage;
                tarRibbon.Merge(AssociatedObject);
            }
        }
    }
}
