/*
 * Animates a GridLength value, such as a grid column's width, between two sizes, with an optional
 * easing function. From, To and EasingFunction are dependency properties, so they can be set in
 * XAML or through the constructor. WPF calls GetCurrentValue on every tick with the clock's
 * progress and uses the result as the new size.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Lorletor.WPF
{
	/// <summary>
	/// Animates a GridLength (such as a column's Width) from one size to another in one unit,
	/// with an optional easing function.
	/// </summary>
	public class GridLengthAnimation : AnimationTimeline
	{
		public static readonly DependencyProperty FromProperty = DependencyProperty.Register("From", typeof(GridLength), typeof(GridLengthAnimation));
		public static readonly DependencyProperty ToProperty = DependencyProperty.Register("To", typeof(GridLength), typeof(GridLengthAnimation));
		public static readonly DependencyProperty EasingFunctionProperty = DependencyProperty.Register("EasingFunction", typeof(IEasingFunction), typeof(GridLengthAnimation));

		public GridLengthAnimation()
		{
		}

		/// <summary>
		/// From and To are both built in the given unit, so the interpolation below never mixes
		/// units.
		/// </summary>
		public GridLengthAnimation(GridUnitType unit, double from, double to, Duration duration)
		{
			From = new GridLength(from, unit);
			To = new GridLength(to, unit);
			Duration = duration;
		}

		public GridLength From
		{
			get { return (GridLength)GetValue(FromProperty); }
			set { SetValue(FromProperty, value); }
		}

		public GridLength To
		{
			get { return (GridLength)GetValue(ToProperty); }
			set { SetValue(ToProperty, value); }
		}

		public IEasingFunction EasingFunction
		{
			get { return (IEasingFunction)GetValue(EasingFunctionProperty); }
			set { SetValue(EasingFunctionProperty, value); }
		}

		public override Type TargetPropertyType
		{
			get { return typeof(GridLength); }
		}

		protected override Freezable CreateInstanceCore()
		{
			// Freezable cloning and freezing start from this empty instance, and the registered
			// property values are then copied onto it, so no fields need copying here.
			return new GridLengthAnimation();
		}

		public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
		{
			// CurrentProgress is null while the clock is not active, so the animation then sits at
			// From.
			double progress = animationClock.CurrentProgress ?? 0;
			if (EasingFunction != null)
				progress = EasingFunction.Ease(progress);
			double from = From.Value;
			// The value is a linear blend in To's unit, and From's own unit is not consulted: From
			// 100, To 300 and progress 0.25 give 100 + 200 × 0.25 = 150. An easing result above 1
			// goes past To.
			return new GridLength(from + (To.Value - from) * progress, To.GridUnitType);
		}
	}
}
