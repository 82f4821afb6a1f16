/*
 * Runs a ZaldeniaCommand when an Android view is tapped, and exposes that as a button layout.
 * CoreButton passes itself to a BaseCoreButton built in SetCommand. That wrapper hooks the view's
 * Click, drops rapid repeat taps, runs the command when it can execute and raises OnClick.
 * CoreButton forwards OnClick and the wrapper's enabled and property change events. Each
 * SetCommand call disposes the previous wrapper, so only the newest command stays hooked.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Zaldenia.Android.CoreElements.Contracts;
using Zaldenia.Android.CoreElements.Utils;
using Zaldenia.Core.Commands;

namespace Zaldenia.Android.CoreElements.Elements
{
    /// <summary>
    /// Base Layout support Clickable and enabled element.
    /// </summary>
    public class BaseCoreButton: CoreElement
    {
        /// <summary>
        /// Time of the last accepted tap in SystemClock.ElapsedRealtime milliseconds; it starts at
        /// 0.
        /// </summary>
        private long _mLastClickTime;

        public new event EventHandler<EventArgs> OnClick;

        #region Ctor

        /// <summary>
        /// Click is hooked only when a command is given, so without one taps never raise OnClick.
        /// </summary>
        public BaseCoreButton(global::Android.Views.View view, ZaldeniaCommand command, object param = null): base(view, command, param)
        {
            this.Command = command;
            this.Param = param;

            if (this.Command != null)
            {
                this.View.Click -= DoClick;
                this.View.Click += DoClick;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// CoreButton.Setup calls this before replacing the wrapper, so the old command stops
        /// running on tap.
        /// </summary>
        public void Dispose()
        {
            this.View.Click -= DoClick;
            this.Command.CanExecuteChanged -= CommandCanExecuteChanged;
            this.Command.PropertyChanged -= CommandPropertyChanged;
            this.Command = null;
            this.Param = null;
        }

        #endregion

        #region Event handling

        private void DoClick(object sender, EventArgs e)
        {
            // Taps under 1000 ms after the last accepted one are dropped without updating
            // _mLastClickTime: accepted at 5000, taps at 5600 and 5900 are ignored, one at 6100
            // passes.
            if (SystemClock.ElapsedRealtime() - _mLastClickTime < 1000)
            {
                return;
            }

            _mLastClickTime = SystemClock.ElapsedRealtime();

            // A null command counts as not executable; OnClick is raised afterwards either way
            // once the tap passes the throttle.
            if(this.Command?.CanExecute(this.Param) ?? false)
            {
                this.Command?.Execute(this.Param);
            }

            this.OnClick?.Invoke(sender, e);
        }

        #endregion
    }

    public abstract class CoreButton : global::Android.Widget.LinearLayout, ICoreElement
    {
        #region Fields

        private Context _context;
        private BaseCoreButton _baseCoreButton;

        public new event EventHandler<EventArgs> OnClick;
        public new event EventHandler<bool> OnEnabledChanged;
        public event EventHandler<PropertyChangedEventArgs> OnPropertyChanged;
        public event EventHandler<string> OnTitleChanged;

        #endregion

        #region Ctor

        protected CoreButton(Context context): base(context)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            _context = context;
        }

        #endregion

        #region Methods

        public TextView TextView { get; set; }

        public ImageView ImageView { get; set; }

        /// <summary>
        /// When TextView is null the getter returns null and the setter neither stores the value
        /// nor raises OnTitleChanged.
        /// </summary>
        public string Text
        {
            get { return TextView?.Text; }
            set
            {
                if (TextView != null)
                {
                    TextView.Text = value;

                    this.OnTitleChanged?.Invoke(null, value);
                }
            }
        }

        /// <summary>
        /// SrcAtop colours only the icon's opaque pixels and keeps its transparency; this does
        /// nothing without an ImageView.
        /// </summary>
        public void SetIconTint(Color color)
        {
            this.ImageView?.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
        }

        public virtual void SetCommand(ZaldeniaCommand command, object param = null)
        {
            this.Setup(command, param);
        }

        #endregion

        #region Event handling

        private void Setup(ZaldeniaCommand command, object param)
        {
            if (_baseCoreButton != null)
            {
                _baseCoreButton.Dispose();
                _baseCoreButton.OnClick -= OnCoreButtonClick;
                _baseCoreButton.OnEnabledChanged -= OnCoreButtonEnabledChanged;
                _baseCoreButton.OnPropertyChanged -= OnCoreButtonPropertyChanged;
            }

            _baseCoreButton = new BaseCoreButton(this, command, param);
            _baseCoreButton.OnClick -= OnCoreButtonClick;
            _baseCoreButton.OnClick += OnCoreButtonClick;
            _baseCoreButton.OnEnabledChanged -= OnCoreButtonEnabledChanged;
            _baseCoreButton.OnEnabledChanged += OnCoreButtonEnabledChanged;
            _baseCoreButton.OnPropertyChanged -= OnCoreButtonPropertyChanged;
            _baseCoreButton.OnPropertyChanged += OnCoreButtonPropertyChanged;

            // Raises OnEnabledChanged at once with the new wrapper's IsEnabled, so listeners match
            // the new command immediately.
            CheckEnabled();

            // A blank or missing command text keeps the current label.
            if (!string.IsNullOrWhiteSpace(command?.Text))
            {
                Text = command?.Text;
            }
        }

        private void CheckEnabled()
        {
            this.OnEnabledChanged?.Invoke(null, _baseCoreButton.IsEnabled);
        }

        private void OnCoreButtonClick(object sender, EventArgs e)
        {
            this.OnClick?.Invoke(sender,e);
        }

        private void OnCoreButtonEnabledChanged(object sender, bool e)
        {
            this.OnEnabledChanged?.Invoke(sender,e);
        }

        private void OnCoreButtonPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged?.Invoke(sender,e);
        }

        #endregion
    }
}
