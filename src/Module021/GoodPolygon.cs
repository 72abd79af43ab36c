/*
 * A BasePolygon whose GetZPosition override places it at depth 1.
 */
using Module021;
using UnityEngine;

namespace Module021
{
    public class GoodPolygon : BasePolygon
    {
        protected override float GetZPosition()
        {
            return 1f;
        }
    }
}
