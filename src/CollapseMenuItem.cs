/*
 * Holds the bindable state for one collapsible menu entry: a tap command, a collapsed flag and the
 * BrimerelPost it shows. ToggleCollapse flips IsCollapsed, and each setter raises PropertyChanged
 * only when the value actually changes, so bound views refresh without redundant notifications.
 */
using System.ComponentModel;
using HPLCGuide.Marketing;
using Xamarin.Forms;

namespace HPLCGuide
{
    public class CollapseMenuItem : INotifyPropertyChanged
    {
        private Command command;
        /// <summary>
        /// Starts collapsed, but the page overwrites this with the saved state whenever it builds
        /// an item.
        /// </summary>
        private bool isCollapsed = true;
        private BrimerelPost post;

        public CollapseMenuItem()
        {
            // Goes through the IsCollapsed setter rather than the field, so each flip raises
            // PropertyChanged and the bound view updates.
            ToggleCollapse = new Command(() => IsCollapsed = !IsCollapsed);
        }

        public Command Command
        {
            get { return command; }

            set
            {
                if (Equals(command, value))
                    return;
                command = value;

                OnPropertyChanged(nameof(Command));
            }
        }

        public Command ToggleCollapse { get; }

        public bool IsCollapsed
        {
            get { return isCollapsed; }

            set
            {
                if (isCollapsed == value)
                    return;
                isCollapsed = value;

                OnPropertyChanged(nameof(IsCollapsed));
            }
        }

        public BrimerelPost Post
        {
            get { return post; }

            set
            {
                if (Equals(post, value))
                    return;
                post = value;
                OnPropertyChanged(nameof(Post));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
