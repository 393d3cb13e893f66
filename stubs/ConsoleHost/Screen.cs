// Stand-in for the phone: the renderer. It prints the shown page as text, numbers what can be
// tapped, and prints again whenever what it would print changes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace HPLCGuide.ConsoleHost
{
    public class Screen
    {
        StringBuilder text;
        List<Action> taps = new List<Action>();

        /// <summary>
        /// What was printed last.
        /// </summary>
        public string Text { get; private set; }

        public void Refresh(Page page)
        {
            text = new StringBuilder();
            taps = new List<Action>();

            text.AppendLine($"== {page.Title} ==");
            foreach (var item in page.ToolbarItems)
            {
                if (item.IsEnabled)
                    Tappable(item.Text, ((IMenuItemController)item).Activate);
                else
                    text.AppendLine($"[-] {item.Text} (disabled)");
            }
            Draw(page);

            if (text.ToString() != Text)
            {
                Text = text.ToString();
                Console.WriteLine();
                Console.Write(Text);
            }
        }

        /// <summary>
        /// Taps item number n as it was printed last; false when there is no such item.
        /// </summary>
        public bool Tap(int n)
        {
            if (n < 1 || n > taps.Count)
                return false;
            taps[n - 1]();
            return true;
        }

        void Draw(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;

            // A view with a tap gesture becomes a single numbered line of its joined label texts,
            // and nothing inside it is drawn or tappable on its own, unlike a phone, where its
            // children still show.
            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null)
                Tappable(string.Join(" ", Labels(element)), () => tap.SendTapped((View)element));
            else if (element is Button button)
                Tappable(button.Text, button.SendClicked);
            else if (element is ListView list)
            {
                // Every templated row is printed at once, whereas a phone's ListView shows only
                // the rows that fit and scrolls for the rest.
                for (int i = 0; i < list.TemplatedItems.Count; i++)
                {
                    int row = i;
                    Cell cell = list.TemplatedItems[row];
                    Tappable(string.Join(" | ", Labels(cell)), () => list.NotifyRowTapped(row, cell));
                }
            }
            else if (element is Label label)
                text.AppendLine(label.Text);
            else
                foreach (var child in ((IElementController)element).LogicalChildren)
                    Draw(child);
        }

        void Tappable(string label, Action tap)
        {
            taps.Add(tap);
            text.AppendLine($"[{taps.Count}] {label}");
        }

        static IEnumerable<string> Labels(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return Enumerable.Empty<string>();
            if (element is Label label)
                return string.IsNullOrEmpty(label.Text) ? Enumerable.Empty<string>() : new[] { label.Text };
            return ((IElementController)element).LogicalChildren.SelectMany(Labels);
        }
    }
}
