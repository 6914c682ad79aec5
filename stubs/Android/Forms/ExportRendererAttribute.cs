// Stands in for Xamarin.Forms.Platform.Android's ExportRendererAttribute: an assembly-level
// registration of a renderer for a Forms element type, kept in Xamarin.Forms' Registrar by Forms.Init.
using System;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
