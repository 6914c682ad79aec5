/*
 * Holds the fill colours, stroke colours and stroke widths for rated and unrated stars as plain
 * values with defaults; setters do nothing else. RatingViewItem reads RatedFill only in its
 * constructor, so changing it later does not recolour stars already built.
 */
using System.Runtime;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Zalvadex.Mobile.Client.Droid.Views
{
    public class RatingViewSettings
    {
        /// <summary>
        /// The fill defaults parse fixed hex colours; both strokes are transparent at width 2, so
        /// an outline drawn with them would not show.
        /// </summary>
        Color ratedFill = Color.ParseColor(@"#55BEF5");
        Color ratedStroke = Color.Transparent;
        int ratedStrokeWidth = 2;
        Color unRatedFill = Color.ParseColor(@"#E5E5E5");
        Color unRatedStroke = Color.Transparent;
        int unRatedStrokeWidth = 2;

        public Color RatedFill
        {
            get
            {
                return ratedFill;
            }

            set
            {
                ratedFill = value;
            }
        }

        public Color RatedStroke
        {
            get
            {
                return ratedStroke;
            }

            set
            {
                ratedStroke = value;
            }
        }

        public int RatedStrokeWidth
        {
            get
            {
                return ratedStrokeWidth;
            }

            set
            {
                ratedStrokeWidth = value;
            }
        }

        public Color UnRatedFill
        {
            get
            {
                return unRatedFill;
            }

            set
            {
                unRatedFill = value;
            }
        }

        public Color UnRatedStroke
        {
            get
            {
                return unRatedStroke;
            }

            set
            {
                unRatedStroke = value;
            }
        }

        public int UnRatedStrokeWidth
        {
            get
            {
                return unRatedStrokeWidth;
            }

            set
            {
                unRatedStrokeWidth = value;
            }
        }
    }
}
