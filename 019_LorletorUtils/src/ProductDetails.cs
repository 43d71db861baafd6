/*
 * Declares the branding a subclass must supply: three logo images (the 256, 128 and 64 variants),
 * a title and a description.
 */
using System.Drawing;
using System.Windows;

namespace Lorletor.Utils
{
   public abstract class ProductDetails
   {
      public abstract Image ProductLogo256 { get; }
      public abstract Image ProductLogo128 { get; }
      public abstract Image ProductLogo64 { get; }
      public abstract string ProductTitle { get; }
      public abstract string ProductDescription { get; }
   }
}
