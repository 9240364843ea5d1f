/*
 * Base for bindable objects: it holds the new, dirty and locked flags and raises PropertyChanged
 * with the property's name whenever one of them actually changes. Subclasses call
 * RaisePropertyChanged from their own setters in the same way.
 */
using System.ComponentModel;

namespace Titanium.RIAGenerator.Commons
{
    public class NotificationObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Protected so subclasses can set the flags directly, which skips the notification that
        /// the public setters raise.
        /// </summary>
        protected bool isNew;
        protected bool isDirty;
        protected bool isLocked;

        public bool IsNew
        {
            get { return isNew; }
            set
            {
                // Assigning the current value raises nothing, so bindings are not refreshed for
                // no-op writes.
                if (isNew != value)
                {
                    isNew = value;
                    RaisePropertyChanged("IsNew");
                }
            }
        }

        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                if (isDirty != value)
                {
                    isDirty = value;
                    RaisePropertyChanged("IsDirty");
                }
            }
        }

        public bool IsLocked
        {
            get { return isLocked; }
            set
            {
                if (isLocked != value)
                {
                    isLocked = value;
                    RaisePropertyChanged("IsLocked");
                }
            }
        }

        /// <summary>
        /// The string must match the public property's name exactly, or bindings to that property
        /// will not update.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
