using UnityEngine;
using System;

/// <summary>
/// Static geodesic helpers. Inputs are degrees; distance comes back in metres, direction in degrees
/// from 0 up to 360.
/// </summary>
public class GeoCalc
{
    /**
     * 位置情報から距離を取得（精度設定可）
     * @param {float} lat1 緯度1
     * @param {float} lng1 経度1
     * @param {float} lat2 緯度2
     * @param {float} lng2 経度2
     * @param {int} precision 精度
     * @return {float} 距離（精度設定外はfloat型で返却）
     */
    public static double geoDistance(double lat1, double lng1, double lat2, double lng2, double precision)
    {
        double dis = 0;

        // Points within 0.00001 degrees on both axes return exactly 0, unrounded. At identical
        // points p would be 0 and the Sin(p / 2) divisor below would be zero.
        if (Math.Abs(lat1 - lat2) < 0.00001f && Math.Abs(lng1 - lng2) < 0.00001f)
        {
            dis = 0.0;
        }
        else
        {
            // Math trig functions take radians.
            lat1 = lat1 * Math.PI / 180;
            lng1 = lng1 * Math.PI / 180;
            lat2 = lat2 * Math.PI / 180;
            lng2 = lng2 * Math.PI / 180;
            double GRS80_A = 6378140.0;
            double GRS80_B = 6356755.0;

            // Holds (A - B) / A, about 0.00335.
            double flattening = (GRS80_A - GRS80_B) / GRS80_A;

            // Reduced latitudes: atan(B/A · tan φ).
            double w = Math.Atan(GRS80_B / GRS80_A * Math.Tan(lat1));
            double w2 = Math.Atan(GRS80_B / GRS80_A * Math.Tan(lat2));
            double p = Math.Acos(Math.Sin(w) * Math.Sin(w2) + Math.Cos(w) * Math.Cos(w2) * Math.Cos(lng1 - lng2));

            double w3 = flattening / 8 * ((Math.Sin(p) - p) * Math.Pow(Math.Sin(w) + Math.Sin(w2), 2) / Math.Pow(Math.Cos(p / 2), 2) - (Math.Sin(p) + p) * Math.Pow(Math.Sin(w) - Math.Sin(w2), 2) / Math.Pow(Math.Sin(p / 2), 2));

            dis = GRS80_A * (p + w3);

            // precision is a count of decimal places: with 4, 1234.567891 m becomes 1234.5679.
            double scale = Math.Pow(10, precision);
            dis = Math.Round(scale * dis) / scale;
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
    public static double geoDirection(double lat1, double lng1, double lat2, double lng2)
    {
        double y = (Math.Cos(lng2 * Math.PI / 180) * Math.Sin(lat2 * Math.PI / 180 - lat1 * Math.PI / 180));
        double x = (Math.Cos(lng1 * Math.PI / 180) * Math.Sin(lng2 * Math.PI / 180)) - (Math.Sin(lng1 * Math.PI / 180) * Math.Cos(lng2 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180 - lat1 * Math.PI / 180));
        double direction = 180 * Math.Atan2(y, x) / Math.PI;

        if (direction < 0.0f)
        {
            direction += 360;
        }

        // Adds a quarter turn and wraps: an atan2 result of -30 becomes 330, then 60.
        direction = (direction + 90) % 360;


        return direction;
    }
}
