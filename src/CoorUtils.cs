/*
 * Turns Kinect camera-space points into positions on a scaled view plane in the scene. It first
 * maps each point to color-image pixels with the sensor's coordinate mapper. It then rescales
 * those pixels to the plane's parent scale. Overloads that take no transform look up the object
 * tagged "ColorView" and use its first child. Small converters between Vector3 and
 * CameraSpacePoint, and a finite-value check, support the callers.
 */
using UnityEngine;
using Windows.Kinect;

public static class CoorUtils
{
    /// <summary>
    /// Pixel half-extents of the color image, so that pixel coordinates from 0 to twice these
    /// values map onto -half to +half of the plane.
    /// </summary>
    private const float HALFKINECTCOLORWIDTH = 960f;
    private const float HALFKINECTCOLORHEIGHT = 540f;

    public static Vector3 DepthToColor(Windows.Kinect.Joint joint, Transform transform, BodySourceManager bodyManager)
    {
        return DepthToColor(joint.Position, transform, bodyManager);
    }

    public static Vector3 DepthToColor(CameraSpacePoint cameraPoint, Transform transform, BodySourceManager bodyManager)
    {
        float halfWidth = transform.parent.localScale.x / 2;
        float halfHeight = transform.parent.localScale.y / 2;

        ColorSpacePoint colorPoint = bodyManager.GetSensor().CoordinateMapper.MapCameraPointToColorSpace(cameraPoint);
        // Example: pixel X 960 gives 0 and pixel X 0 gives -halfWidth. Y is negated because pixel
        // rows grow downward, so pixel Y 0 gives +halfHeight. Z is offset from the parent's z by
        // the parent's z scale.
        return new Vector3(colorPoint.X * (halfWidth / HALFKINECTCOLORWIDTH) - halfWidth,
            colorPoint.Y * (-halfHeight / HALFKINECTCOLORHEIGHT) + halfHeight,
            transform.parent.localPosition.z - transform.parent.localScale.z);
    }

    public static Vector3 DepthToColor(CameraSpacePoint cameraPoint, BodySourceManager bodyManager)
    {
        return DepthToColor(cameraPoint, FindColorView().transform.GetChild(0), bodyManager);
    }

    public static Vector3 DepthToColor(Windows.Kinect.Joint joint, BodySourceManager bodyManager)
    {
        return DepthToColor(joint.Position, bodyManager);
    }

    public static CameraSpacePoint Vector3ToCameraSpacePoint(Vector3 vector)
    {
        return new CameraSpacePoint()
        {
            X = vector.x,
            Y = vector.y,
            Z = vector.z
        };
    }

    public static Vector3 CameraSpacePointToVector3(CameraSpacePoint csp)
    {
        return new Vector3(csp.X, csp.Y, csp.Z);
    }

    public static bool ValidPos(Vector3 position)
    {
        return ValidPos(position.x) && ValidPos(position.y) && ValidPos(position.z);
    }
    
    public static bool ValidPos(float value)
    {
        // Rejects NaN and ±infinity so callers can skip applying unusable positions.
        return !(float.IsInfinity(value) || float.IsNaN(value));
    }
    
    private static GameObject FindColorView()
    {
        return GameObject.FindGameObjectWithTag("ColorView");
    }
}
