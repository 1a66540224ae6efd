// Stand-in for the DevExpress WPF ribbon (DevExpress.Xpf.Ribbon), which no registry serves: a WPF TabControl
// whose tabs are the ribbon pages. Merge shows another ribbon's pages in this one, UnMerge hands them back.
using System.Collections.Generic;
using System.Windows.Controls;

namespace DevExpress.Xpf.Ribbon
{
    public enum SelectedPageOnMerging
    {
        SelectedPage
    }

    public class RibbonControl : TabControl
    {
        private readonly List<KeyValuePair<RibbonControl, object>> mergedPages = new List<KeyValuePair<RibbonControl, object>>();

        public SelectedPageOnMerging SelectedPageOnMerging { get; set; }

        public void Merge(RibbonControl ribbon)
        {
            object selected = ribbon.SelectedItem;
            List<object> pages = new List<object>();
            foreach (object page in ribbon.Items)
            {
                pages.Add(page);
            }
            foreach (object page in pages)
            {
                ribbon.Items.Remove(page);
                Items.Add(page);
                mergedPages.Add(new KeyValuePair<RibbonControl, object>(ribbon, page));
            }
            if (selected != null && SelectedPageOnMerging == SelectedPageOnMerging.SelectedPage)
            {
                SelectedItem = selected;
            }
        }

        public void UnMerge()
        {
            foreach (KeyValuePair<RibbonControl, object> merged in mergedPages)
            {
                Items.Remove(merged.Value);
                merged.Key.Items.Add(merged.Value);
            }
            mergedPages.Clear();
        }
    }
}
