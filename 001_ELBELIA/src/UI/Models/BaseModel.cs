/*
 * Holds bindable view state for screens and controls. Each property setter goes through SetField,
 * which stores the value and raises PropertyChanged only when the new value differs from the
 * current one. The two lock flags are plain switches turned on and off by their paired methods.
 * The two virtual hooks do nothing here and are left for subclasses to fill.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ELBELIA.UI
{
    public class BaseModel : INotifyPropertyChanged
    {
        #region Properties

        private Visibility _visibility = Visibility.Visible;
        public Visibility Visibility { get => _visibility; set => SetField(ref _visibility, value); }

        private double _opacity = 1;
        public double Opacity { get => _opacity; set => SetField(ref _opacity, value); }

        private Visibility _mainControlsVisibility = Visibility.Visible;
        public Visibility MainControlsVisibility { get => _mainControlsVisibility; set => SetField(ref _mainControlsVisibility, value); }

        private Visibility _alternativeControlsVisibility = Visibility.Collapsed;
        public Visibility AlternativeControlsVisibility { get => _alternativeControlsVisibility; set => SetField(ref _alternativeControlsVisibility, value); }

        // The screen's texts: a LanguageModel, a Tuple or an anonymous object; value tuples become a LanguageModel, whose properties a view can bind.
        private dynamic _language = new LanguageModel<string>();
        public dynamic Language { get => _language; set => SetField<object>(ref _language, LanguageModel<string>.FromValueTuple(value)); }

        /// <summary>
        /// Set only through LockInitialization and UnlockInitialization; this class never reads
        /// either flag itself.
        /// </summary>
        public bool IsInitializationLocked { get; private set; }
        public bool IsRefreshLocked { get; private set; }

        #endregion

        #region Methods

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns true when the field changed. For example, setting Opacity to 1 while it is
        /// already 1 returns false and raises no event.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            // The compiler fills propertyName with the calling setter's name, such as
            // "Visibility", so bindings on that property refresh.
            OnPropertyChanged(propertyName);
            return true;
        }

        public void LockInitialization() => IsInitializationLocked = true;
        public void UnlockInitialization() => IsInitializationLocked = false;

        public void LockRefresh() => IsRefreshLocked = true;
        public void UnlockRefresh() => IsRefreshLocked = false;

        public virtual void InitializeModel()
        {
        }

        public virtual void RefreshModel()
        {
        }

        #endregion
    }
}
