/*
 * Holds one marketing post (id, title, body, image link, target link, optional from/to dates and a
 * last-update time) as an object that can be bound. Each setter compares the new value with the
 * stored one and returns early when they are equal. So PropertyChanged fires only on a real
 * change, and it passes the property name as a literal string.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace HPLCGuide.Marketing
{
    public class BrimerelPost : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        Guid id;
        public Guid Id
        {
            get { return id; }
            set
            {
                // Equals boxes both Guids and compares them by value, so assigning the same Id
                // again raises no event.
                if (Equals(id, value))
                {
                    return;
                }
                id = value;
                OnPropertyChanged("Id");
            }
        }

        string title;
        public string Title
        {
            get { return title; }
            set
            {
                // The ordinal comparison counts a change of letter case alone as a change, while
                // null against null counts as equal and is skipped.
                if (string.Equals(title, value, StringComparison.Ordinal))
                {
                    return;
                }
                title = value;
                OnPropertyChanged("Title");
            }
        }

        string body;
        public string Body
        {
            get { return body; }
            set
            {
                if (string.Equals(body, value, StringComparison.Ordinal))
                {
                    return;
                }
                body = value;
                OnPropertyChanged("Body");
            }
        }

        string imageUrl;
        public string ImageUrl
        {
            get { return imageUrl; }
            set
            {
                if (string.Equals(imageUrl, value, StringComparison.Ordinal))
                {
                    return;
                }
                imageUrl = value;
                OnPropertyChanged("ImageUrl");
            }
        }

        string url;
        public string Url
        {
            get { return url; }
            set
            {
                if (string.Equals(url, value, StringComparison.Ordinal))
                {
                    return;
                }
                url = value;
                OnPropertyChanged("Url");
            }
        }

        DateTime? from;
        public DateTime? From
        {
            get { return from; }
            set
            {
                // With nullable dates, null equals null but null differs from any date, so
                // clearing From raises the event once.
                if (Equals(from, value))
                {
                    return;
                }
                from = value;
                OnPropertyChanged("From");
            }
        }

        DateTime? to;
        public DateTime? To
        {
            get { return to; }
            set
            {
                if (Equals(to, value))
                {
                    return;
                }
                to = value;
                OnPropertyChanged("To");
            }
        }

        DateTime lastUpdated;
        public DateTime LastUpdated
        {
            get { return lastUpdated; }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so a value with the same
                // ticks but a different Kind is neither stored nor announced.
                if (Equals(lastUpdated, value))
                {
                    return;
                }
                lastUpdated = value;
                OnPropertyChanged("LastUpdated");
            }
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local before the null check keeps the call from hitting null
            // if the last handler is removed on another thread in between.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
