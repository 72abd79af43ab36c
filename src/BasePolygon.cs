/*
 * A polygon drawn as a 2D mesh. Initialize keeps the given data, resets it, centers it on the
 * screen and scales it to the screen, in that order, and then draws its points. GetCentroid passes
 * the request on to the data.
 */
using Module021;
using Shared021_025;
using UnityEngine;

public class BasePolygon : Mash2D
{
    protected PolygonData m_polygonData;

    [SerializeField]
    public GameObject pointObject;
    
    protected Color m_badColor = new Color32(0x8a, 0x10, 0x10, 0xff);
    protected Color m_goodColor = new Color32(0x02, 0x29, 0x0c, 0xff);

    public virtual void Initialize(PolygonData polygonData)
    {
        m_polygonData = polygonData;
        m_polygonData.ResetToDefaultValues();
        m_polygonData.MoveToScreenCenter();
        m_polygonData.ScaleToScreenSize();
        DrawPolygon(m_polygonData.points);
    }

    public Vector3 GetCentroid()
    {
        return m_polygonData.GetCentroid(true);
    }
}
