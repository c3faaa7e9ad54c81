using UnityEngine;

/// <summary>
/// Float copies of the GeoCalc helpers using Mathf, plus a Start that logs one sample. Float keeps
/// about seven significant digits, so results can differ from the double versions in the last
/// places.
/// </summary>
public class CalcPos : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Fixed sample points: the distance is rounded to 4 decimal places, then the bearing is
        // taken between the same points.
        float distance = CalcPos.geoDistance(34.702175f, 135.49577f, 34.985330f, 135.758010f, 4); //精度4で距離を求める
        float direction = CalcPos.geoDirection(34.702175f, 135.49577f, 34.985330f, 135.758010f); //方角を求める
        Debug.Log("dis is " + distance + ",rnd is " + direction);
    }

    // Update is called once per frame
    void Update()
    {

    }
    /**
     * 位置情報から距離を取得（精度設定可）
     * @param {float} lat1 緯度1
     * @param {float} lng1 経度1
     * @param {float} lat2 緯度2
     * @param {float} lng2 経度2
     * @param {int} precision 精度
     * @return {float} 距離（精度設定外はfloat型で返却）
     */
    public static float geoDistance(float lat1, float lng1, float lat2, float lng2, float precision)
    {
        float dis = 0;

        // Same 0.00001-degree shortcut as GeoCalc, keeping the Sin(p / 2) divisor away from zero.
        if ((Mathf.Abs(lat1 - lat2) < 0.00001f) && (Mathf.Abs(lng1 - lng2) < 0.00001f))
            dis = 0.0f;
        else
        {
            lat1 = lat1 * Mathf.PI / 180;
            lng1 = lng1 * Mathf.PI / 180;
            lat2 = lat2 * Mathf.PI / 180;
            lng2 = lng2 * Mathf.PI / 180;
            float GRS80_A = 6378140.0f;
            float GRS80_B = 6356755.0f;

            float flattening = (GRS80_A - GRS80_B) / GRS80_A;

            float w = Mathf.Atan(GRS80_B / GRS80_A * Mathf.Tan(lat1));
            float w2 = Mathf.Atan(GRS80_B / GRS80_A * Mathf.Tan(lat2));
            float p = Mathf.Acos(Mathf.Sin(w) * Mathf.Sin(w2) + Mathf.Cos(w) * Mathf.Cos(w2) * Mathf.Cos(lng1 - lng2));

            float w3 = flattening / 8 * ((Mathf.Sin(p) - p) * Mathf.Pow(Mathf.Sin(w) + Mathf.Sin(w2), 2) / Mathf.Pow(Mathf.Cos(p / 2), 2) - (Mathf.Sin(p) + p) * Mathf.Pow(Mathf.Sin(w) - Mathf.Sin(w2), 2) / Mathf.Pow(Mathf.Sin(p / 2), 2));

            dis = GRS80_A * (p + w3);

            // Precision 4 gives a factor of 10000. Mathf.Pow takes a float, so a fractional
            // precision is accepted too.
            float scale = Mathf.Pow(10, precision);
            dis = Mathf.Round(scale * dis) / scale;
        }

        return dis;
    }

    /**
     * 位置情報から方角を取得（0-360）
     * @param {float} lat1 緯度1
     * @param {float} lng1 経度1
     * @param {float} lat2 緯度2
     * @param {float} lng2 経度2
     * @return {float} 方位角
     */
    public static float geoDirection(float lat1, float lng1, float lat2, float lng2)
    {
        float y = (Mathf.Cos(lng2 * Mathf.PI / 180) * Mathf.Sin(lat2 * Mathf.PI / 180 - lat1 * Mathf.PI / 180));
        float x = (Mathf.Cos(lng1 * Mathf.PI / 180) * Mathf.Sin(lng2 * Mathf.PI / 180)) - (Mathf.Sin(lng1 * Mathf.PI / 180) * Mathf.Cos(lng2 * Mathf.PI / 180) * Mathf.Cos(lat2 * Mathf.PI / 180 - lat1 * Mathf.PI / 180));
        float direction = 180 * Mathf.Atan2(y, x) / Mathf.PI;

        // Negative atan2 results are lifted into 0..360 before the quarter-turn shift below.
        if (direction < 0.0f)
            direction += 360;

        direction = (direction + 90) % 360;


        return direction;
    }
}
