using UnityEngine;
using Windows.Kinect;
/// <summary>
/// Opens the Kinect sensor and keeps the bodies of its latest frame for the views
/// </summary>
public class BodySourceManager : MonoBehaviour
{
    private KinectSensor _Sensor;
    private BodyFrameReader _Reader;
    private Body[] _Data = null;

    /// <summary>
    /// The bodies of the latest frame, or null before the first frame.
    /// </summary>
    public Body[] GetData()
    {
        return _Data;
    }

    public KinectSensor GetSensor()
    {
        return _Sensor;
    }

    void Start()
    {
        _Sensor = KinectSensor.GetDefault();
        if (_Sensor != null)
        {
            _Reader = _Sensor.BodyFrameSource.OpenReader();
            if (!_Sensor.IsOpen)
            {
                _Sensor.Open();
            }
        }
    }

    void Update()
    {
        if (_Reader == null)
        {
            return;
        }

        BodyFrame frame = _Reader.AcquireLatestFrame();
        if (frame != null)
        {
            if (_Data == null)
            {
                _Data = new Body[_Sensor.BodyFrameSource.BodyCount];
            }
            frame.GetAndRefreshBodyData(_Data);
            frame.Dispose();
        }
    }
}
