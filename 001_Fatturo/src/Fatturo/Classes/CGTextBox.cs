/*
 * Extends a DevExpress TextEdit to select all text on focus and on a single click. When CanAnimate
 * is true, the next edit-value change flashes the border through green colours while the opacity
 * fades out and back in. The handler then resets CanAnimate, so each arming produces one effect.
 */
namespace Fatturo.Classes
{
    using System;
    using System.Threading;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using DevExpress.Xpf.Editors;

    #region Classe CGTextBox

    /// <summary>
    /// La classe CGTextBox eredita da un TextBOx di Devexpress che  contiene tutte le proprietà standard delle text box.
    /// </summary>
    public class CGTextBox : TextEdit
    {
        #region Definizioni Variabili
        #endregion 

        #region DependencyProperty

        /// <summary>
        /// Registered without metadata; the constructor sets it to false.
        /// </summary>
        public static DependencyProperty CanAnimateProperty =
            DependencyProperty.Register("CanAnimate", typeof(bool), typeof(CGTextBox));
        #endregion

        #region Propriety

        public bool CanAnimate
        {
            get
            {
               return (bool)this.GetValue(CanAnimateProperty);
            }
            set
            {
                SetValue(CanAnimateProperty, value);
            }
        }
        #endregion

        #region Costruttori
        
        /// <summary>
        /// costruttore.
        /// </summary>
        public CGTextBox()
            : base()
        {
            CanAnimate = false;
            // The handler is attached once, in the constructor, so it sees every edit-value change
            // for the life of the control.
            this.EditValueChanged += EditValueChangedEx;
        }

        #endregion
    
        #region Metodi

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);            
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);          
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            this.SelectAll();
        }

        /// <summary>
        /// Only the first click of a sequence selects all; the second click of a double-click gets
        /// the base behaviour.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.ClickCount == 1){
                this.SelectAll();
            }
        }

        /// <summary>
        /// Runs the border flash and the fade together, then disarms, so later edits stay plain
        /// until CanAnimate is set again.
        /// </summary>
        protected void EditValueChangedEx(object sender, EditValueChangedEventArgs e)
        {
            if (CanAnimate)
            {
                Animate();
                FadeOut();
                CanAnimate = false;
            }
        }

        /// <summary>
        /// Fades the opacity to 0 over 400 ms. A DecelerationRatio of 1 makes it slow down for the
        /// whole duration.
        /// </summary>
        private void FadeOut()
        {
            DoubleAnimation fadeOutAnimation = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(400)));
            fadeOutAnimation.DecelerationRatio = 1;
            fadeOutAnimation.Completed += FadeOutCompleted;            
            this.BeginAnimation(Control.OpacityProperty, fadeOutAnimation);
        }

        /// <summary>
        /// The sender is the animation's clock. Its handler is removed, then a 400 ms fade back to
        /// full opacity is queued at Loaded priority, replacing the fade-out that holds the opacity
        /// at 0.
        /// </summary>
        private void FadeOutCompleted(object sender, EventArgs e)
        {
            AnimationClock fadeOutAnimationClock = sender as AnimationClock;
            fadeOutAnimationClock.Completed -= FadeOutCompleted;
            
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new ThreadStart(() =>
            {
                // resest the opacity
                DoubleAnimation fadeInAnimation = new DoubleAnimation(1, new Duration(TimeSpan.FromMilliseconds(400)));
                fadeInAnimation.AccelerationRatio = 1;
                this.BeginAnimation(Control.OpacityProperty, fadeInAnimation);
            }));
        }
        

        /// <summary>
        /// Discrete frames switch colours at 0.5, 0.9, 1.3 and 1.6 seconds and end on the system
        /// dark control colour, which is held after the storyboard finishes. The path animates the
        /// Color of the border brush, so BorderBrush must be a SolidColorBrush.
        /// </summary>
        private void Animate()
        {
               var animation = new ColorAnimationUsingKeyFrames
                {
                    KeyFrames = new ColorKeyFrameCollection()
                    {
                        new DiscreteColorKeyFrame(Colors.GreenYellow, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))),
                        new DiscreteColorKeyFrame(Colors.LawnGreen, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.9))),
                        new DiscreteColorKeyFrame(Colors.GreenYellow, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.3))),
                        new DiscreteColorKeyFrame(SystemColors.ControlDarkBrush.Color, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.6)))
                    },
                };

                var storyboard = new Storyboard { Children = { animation } };
                Storyboard.SetTarget(storyboard, this);
                Storyboard.SetTargetProperty(storyboard, new PropertyPath("(Border.BorderBrush).(SolidColorBrush.Color)"));
                storyboard.Begin();
              
        }

        #endregion

    }
    #endregion
   
}
