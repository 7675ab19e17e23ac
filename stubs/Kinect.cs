// Plain stand-in for the Kinect v2 sensor, a device that cannot be had here: the types that the
// scripts call. Body frames are played from a recording, a text line a frame, and the colour
// mapping is computed from the camera point.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Windows.Kinect
{
    public enum JointType
    {
        SpineBase, SpineMid, Neck, Head, ShoulderLeft, ElbowLeft, WristLeft, HandLeft, ShoulderRight,
        ElbowRight, WristRight, HandRight, HipLeft, KneeLeft, AnkleLeft, FootLeft, HipRight, KneeRight,
        AnkleRight, FootRight, SpineShoulder, HandTipLeft, ThumbLeft, HandTipRight, ThumbRight
    }

    public enum TrackingState { NotTracked, Inferred, Tracked }

    public enum TrackingConfidence { Low, High }

    public struct CameraSpacePoint { public float X, Y, Z; }

    public struct ColorSpacePoint { public float X, Y; }

    public struct Joint
    {
        public CameraSpacePoint Position;
        public TrackingState TrackingState;
    }

    public class Body
    {
        public bool IsTracked;
        public ulong TrackingId;
        public TrackingConfidence HandRightConfidence;
        /// <summary>Every joint; those not given are NotTracked at 0, 0, 0.</summary>
        public readonly Dictionary<JointType, Joint> Joints = new Dictionary<JointType, Joint>();

        public Body()
        {
            foreach (JointType type in Enum.GetValues<JointType>()) Joints[type] = new Joint();
        }
    }

    public class KinectSensor
    {
        private static readonly KinectSensor sensor = new KinectSensor();
        internal BodyFrame latest;

        private KinectSensor() { BodyFrameSource = new BodyFrameSource(this); }

        public static KinectSensor GetDefault() => sensor;
        public bool IsOpen { get; private set; }
        public void Open() => IsOpen = true;
        public BodyFrameSource BodyFrameSource { get; }
        public CoordinateMapper CoordinateMapper { get; } = new CoordinateMapper();

        /// <summary>
        /// Host side: one recording line becomes the latest frame. "body ID High|Low" starts a tracked
        /// body; each "JOINT x y z" after it sets a joint, Inferred when the name ends in "?".
        /// "key NAME" and "show" are the host's and skipped here.
        /// </summary>
        public void Play(string line)
        {
            var bodies = new List<Body>();
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < words.Length; i++)
            {
                if (words[i] == "key") i++;
                else if (words[i] == "body")
                {
                    bodies.Add(new Body { IsTracked = true, TrackingId = ulong.Parse(words[i + 1]),
                        HandRightConfidence = Enum.Parse<TrackingConfidence>(words[i + 2]) });
                    i += 2;
                }
                else if (words[i] != "show")
                {
                    var position = new CameraSpacePoint { X = Number(words[i + 1]), Y = Number(words[i + 2]), Z = Number(words[i + 3]) };
                    bodies[^1].Joints[Enum.Parse<JointType>(words[i].TrimEnd('?'))] = new Joint { Position = position,
                        TrackingState = words[i].EndsWith('?') ? TrackingState.Inferred : TrackingState.Tracked };
                    i += 3;
                }
            }
            latest = new BodyFrame(bodies);
        }

        private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
    }

    public class BodyFrameSource
    {
        private readonly KinectSensor sensor;

        internal BodyFrameSource(KinectSensor sensor) { this.sensor = sensor; }

        public int BodyCount => 6;
        public BodyFrameReader OpenReader() => new BodyFrameReader(sensor);
    }

    public class BodyFrameReader
    {
        private readonly KinectSensor sensor;

        internal BodyFrameReader(KinectSensor sensor) { this.sensor = sensor; }

        /// <summary>The frame that came since the last call, or null; none while the sensor is closed.</summary>
        public BodyFrame AcquireLatestFrame()
        {
            BodyFrame frame = sensor.IsOpen ? sensor.latest : null;
            sensor.latest = null;
            return frame;
        }
    }

    public class BodyFrame
    {
        private readonly List<Body> bodies;

        internal BodyFrame(List<Body> bodies) { this.bodies = bodies; }

        /// <summary>Fills every slot: the frame's bodies first, untracked ones after them.</summary>
        public void GetAndRefreshBodyData(IList<Body> data)
        {
            for (int i = 0; i < data.Count; i++) data[i] = i < bodies.Count ? bodies[i] : new Body();
        }

        public void Dispose() { }
    }

    public class CoordinateMapper
    {
        /// <summary>Projects onto the 1920 x 1080 colour image; a point at or behind the lens has no place.</summary>
        public ColorSpacePoint MapCameraPointToColorSpace(CameraSpacePoint point)
        {
            if (point.Z <= 0) return new ColorSpacePoint { X = float.NegativeInfinity, Y = float.NegativeInfinity };
            return new ColorSpacePoint { X = 960 + 1081.37f * point.X / point.Z, Y = 540 - 1081.37f * point.Y / point.Z };
        }
    }
}
