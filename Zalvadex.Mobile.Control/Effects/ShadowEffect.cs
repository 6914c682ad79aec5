using Xamarin.Forms;

namespace Zalvadex.Mobile.Control.Effects
{
    /// <summary>
    /// A drop shadow; a platform effect registered as "Zalvadex.ShadowEffect" draws it (none does: the effect is then a no-op).
    /// </summary>
    public class ShadowEffect : RoutingEffect
    {
        public ShadowEffect() : base("Zalvadex.ShadowEffect")
        {
        }

        public float Radius { get; set; }

        public Color Color { get; set; }

        public float DistanceX { get; set; }

        public float DistanceY { get; set; }
    }
}
