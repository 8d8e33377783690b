/*
 * Declares ad placement and size options in AudienceNetwork, plus a separate top-or-bottom
 * position enum outside it.
 */
using UnityEngine;
using UnityEngine.UI;


namespace AudienceNetwork
{
    public enum AdPosition
    {
        CUSTOM,
        TOP,
        BOTTOM
    }

    public enum AdSize
    {
        BANNER_HEIGHT_50,
        BANNER_HEIGHT_90,
        RECTANGLE_HEIGHT_250

    }
}

public enum AMPosition
{
    Top,
    Bottom
}
