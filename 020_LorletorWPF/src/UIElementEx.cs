/*
 * Extension helpers for WPF elements that measure an element's size in device pixels and start
 * margin, opacity and scale animations. The margin and opacity helpers set the start value at once
 * and then animate to the target after an optional delay in seconds. The scale helper installs a
 * fresh centred ScaleTransform and animates both axes together with the same timing and easing.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Lorletor.WPF
{
	public static class UIElementEx
	{
		public static Size GetPixelSize( this UIElement element )
		{
			Matrix matrix;

			// An element not connected to a presentation source gets the transform of a temporary,
			// disposed HwndSource instead, which reflects the system DPI.
			var ps = PresentationSource.FromVisual( element );
			if( ps != null ) matrix = ps.CompositionTarget.TransformToDevice;
			else using( var src = new HwndSource( new HwndSourceParameters() ) ) matrix = src.CompositionTarget.TransformToDevice;


			// An element that has never been measured reports an empty DesiredSize, so it is first
			// measured with unlimited space.
			if( element.DesiredSize == default(Size) )
			{
				element.Measure( new Size( double.PositiveInfinity, double.PositiveInfinity ) );
			}

			// Transforming a vector applies only scaling: at 144 DPI the matrix scales by 1.5, so
			// 100 by 40 becomes 150 by 60.
			return (Size)matrix.Transform( (Vector)element.DesiredSize );
		}

		public static void AnimateMargin( this FrameworkElement element, Thickness start, double delay, double secs )
		{
			// The current margin becomes the animation's end value, so the element slides from
			// start back to where it was.
			var originalMargin = element.Margin;
			element.Margin = start;

			element.BeginAnimation( FrameworkElement.MarginProperty, new ThicknessAnimation( start, originalMargin, new Duration( TimeSpan.FromSeconds( secs ) ) )
			{
				BeginTime = TimeSpan.FromSeconds( delay ),
				EasingFunction = new SineEase() { EasingMode = EasingMode.EaseOut }
			} );
		}

		public static void AnimateLeftMargin( this FrameworkElement element, double offset, double delay, double secs )
		{
			element.AnimateMargin( new Thickness( element.Margin.Left + offset, element.Margin.Top, element.Margin.Right, element.Margin.Bottom ), delay, secs );
		}

		public static void AnimateRightMargin( this FrameworkElement element, double offset, double delay, double secs )
		{
			element.AnimateMargin( new Thickness( element.Margin.Left, element.Margin.Top, element.Margin.Right + offset, element.Margin.Bottom ), delay, secs );
		}

		public static void AnimateOpacity( this UIElement element, double startOpacity, double endOpacity, double delay, double secs )
		{
			element.Opacity = startOpacity;

			DoubleAnimation da = new DoubleAnimation( startOpacity, endOpacity, new Duration( TimeSpan.FromSeconds( secs ) ) )
			{
				BeginTime = TimeSpan.FromSeconds( delay )
			};

			element.BeginAnimation( UIElement.OpacityProperty, da );
		}

		public static void AnimateScale( this FrameworkElement element, double startScale, double endScale, double delay, double secs )
		{
			ScaleTransform scale = new ScaleTransform( 1, 1 )
			{
				CenterX = element.ActualWidth / 2,
				CenterY = element.ActualHeight / 2,
			};
			// Replaces any existing RenderTransform; the centre uses the current ActualWidth and
			// ActualHeight, so an element not yet laid out scales from its top-left corner.
			element.RenderTransform = scale;

			Storyboard storyboard = new Storyboard();

			DoubleAnimation animation = new DoubleAnimation( startScale, endScale, new Duration( TimeSpan.FromSeconds( secs ) ) )
			{
				BeginTime = TimeSpan.FromSeconds( delay ),
				EasingFunction = new SineEase() { EasingMode = EasingMode.EaseOut }
			};
			Storyboard.SetTargetName( animation, element.Name );
			Storyboard.SetTargetProperty( animation, new PropertyPath( "(UIElement.RenderTransform).(ScaleTransform.ScaleX)" ) );
			storyboard.Children.Add( animation );

			animation = new DoubleAnimation( startScale, endScale, new Duration( TimeSpan.FromSeconds( secs ) ) )
			{
				BeginTime = TimeSpan.FromSeconds( delay ),
				EasingFunction = new SineEase() { EasingMode = EasingMode.EaseOut }
			};
			Storyboard.SetTargetName( animation, element.Name );
			Storyboard.SetTargetProperty( animation, new PropertyPath( "(UIElement.RenderTransform).(ScaleTransform.ScaleY)" ) );
			storyboard.Children.Add( animation );

			storyboard.Begin( element );
		}
	}
}
