/*
 * Acts as the binding source for the home page: the menu list, the optional collapsible marketing
 * entry and its post, and one command per social link plus the information page. Each setter
 * compares with Equals and returns early on an unchanged value; otherwise it stores the value and
 * raises PropertyChanged with the property's name. HasMarketingItem is computed from MarketingItem
 * and has no setter, so the MarketingItem setter raises its change as well.
 */
using System.ComponentModel;
using HPLCGuide.Marketing;
using Xamarin.Forms;

namespace HPLCGuide
{
    using System.Collections.ObjectModel;

    public class HPLCGuideViewModel : INotifyPropertyChanged
    {

        private ObservableCollection<MenuItem> menuItems;
        private CollapseMenuItem marketingItem;
        /// <summary>
        /// Kept alongside MarketingItem.Post, because the page's marketing command reads this one
        /// at tap time.
        /// </summary>
        private BrimerelPost post;
        private Command facebook;
        private Command twitter;
        private Command googlePlus;
        private Command pinterest;
        private Command youtube;
        private Command information;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<MenuItem> MenuItems
        {
            get { return menuItems; }

            set
            {
                // ObservableCollection compares by reference here, so only replacing the list
                // notifies; item additions rely on the collection's own change events.
                if (Equals(menuItems, value))
                    return;
                menuItems = value;

                OnPropertyChanged(nameof(MenuItems));
            }
        }

        public CollapseMenuItem MarketingItem
        {
            get
            {
                return marketingItem;
            }

            set
            {
                if (Equals(marketingItem, value))
                    return;
                marketingItem = value;

                // HasMarketingItem has no backing field, so without this extra notification, views
                // bound to it would keep the old visibility after the item is set or cleared.
                OnPropertyChanged(nameof(HasMarketingItem));
                OnPropertyChanged(nameof(MarketingItem));
            }
        }

        /// <summary>
        /// Becomes true once the page builds an item for a downloaded post, and false when
        /// SetupMarketingItem clears it.
        /// </summary>
        public bool HasMarketingItem => MarketingItem != null;

        public BrimerelPost Post
        {
            get
            {
                return post;
            }

            set
            {
                if (Equals(post, value))
                    return;
                post = value;
                OnPropertyChanged(nameof(Post));
            }
        }

        public Command Facebook
        {
            get
            {
                return facebook;
            }

            set
            {
                // Command compares by reference, so assigning a new Command instance still
                // notifies even if it wraps the same action.
                if (Equals(facebook, value))
                    return;
                facebook = value;
                OnPropertyChanged(nameof(Facebook));
            }
        }

        public Command Twitter
        {
            get
            {
                return twitter;
            }

            set
            {
                if (Equals(twitter, value))
                    return;
                twitter = value;
                OnPropertyChanged(nameof(Twitter));
            }
        }

        public Command GooglePlus
        {
            get
            {
                return googlePlus;
            }

            set
            {
                if (Equals(googlePlus, value))
                    return;
                googlePlus = value;
                OnPropertyChanged(nameof(GooglePlus));
            }
        }

        public Command Pinterest
        {
            get
            {
                return pinterest;
            }

            set
            {
                if (Equals(pinterest, value))
                    return;
                pinterest = value;
                OnPropertyChanged(nameof(Pinterest));
            }
        }

        public Command Youtube
        {
            get
            {
                return youtube;
            }

            set
            {
                if (Equals(youtube, value))
                    return;
                youtube = value;
                OnPropertyChanged(nameof(Youtube));
            }
        }

        public Command Information
        {
            get
            {
                return information;
            }

            set
            {
                if (Equals(information, value))
                    return;
                information = value;
                OnPropertyChanged(nameof(Information));
            }
        }

        /// <summary>
        /// Forwards the given property name unchanged to PropertyChanged, and does nothing when no
        /// handler is attached.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
