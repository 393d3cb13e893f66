/*
 * Defines three levels of troubleshooting data: an area holds symptoms, and each symptom holds
 * solutions. Only Solution reports changes. Its setters raise PropertyChanged only when the new
 * value differs from the old one, so bound list cells can show a selection toggled from the
 * solution page.
 */
using System;
using System.Collections.Generic;

namespace HPLCGuide.Troubleshooting
{
    public class Area
    {
        public string Title { get; set; }

        public IEnumerable<Symptom> Symptoms { get; set; }
    }

    public class Symptom
    {
        public string Title { get; set; }

        public IEnumerable<Solution> Solutions { get; set; }
    }

    public class Solution : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private string cause;

        public string Cause
        {
            get { return this.cause; }
            set
            {
                // Ordinal comparison treats two nulls as equal, so assigning null to a cause that
                // is still null raises no event.
                if (string.Equals(this.cause, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.cause = value;
                this.OnPropertyChanged("Cause");
            }
        }

        private string fix;

        public string Fix
        {
            get { return this.fix; }
            set
            {
                if (string.Equals(this.fix, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.fix = value;
                this.OnPropertyChanged("Fix");
            }
        }
        
         private bool isSelected;

        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (this.isSelected == value)
                {
                    return;
                }

                this.isSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
