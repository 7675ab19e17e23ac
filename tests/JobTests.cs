/*
 * Tests drive a simulated engine by feeding it recording lines, one line per frame, and then look
 * up scene objects by name to check positions, scales, texts, colours and counters. xUnit builds a
 * fresh instance for each test, so the constructor's Program.Start runs before every test. The
 * engine state is global, which is why the assembly attribute turns off parallel runs. Play, Find,
 * Cursor and Near are shared helpers, and GrabHeartAndDrag plays the frame sequence used by the
 * grab tests.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Windows.Kinect;
using Xunit;

// The engine stand-in is global, like Unity.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds MAIN as the example does and plays recording lines through it, a line a frame.
/// </summary>
public class JobTests
{
    // Body 1 stands 2 m away. The hand OnHeart maps to (0, 100.03), the heart lies at (0, 100.3);
    // Away maps to (324.41, 100.03), where no organ lies.
    private const string Body = "body 1 High SpineBase 0 -0.2 2 SpineMid 0 0 2 Head 0 0.5 2 ";
    /// <summary>
    /// Each recording line gives "body", an id and High or Low, then a joint name followed by three
    /// numbers for each joint; the empty line gives no body at all.
    /// </summary>
    private const string LeftDown = "HandLeft -0.3 -0.1 2 ";
    /// <summary>
    /// The y of 0.7 is above the Head's 0.5, so this places the left hand above the head, while
    /// LeftDown's -0.1 keeps it low.
    /// </summary>
    private const string LeftUp = "HandLeft -0.3 0.7 2 ";
    private const string OnHeart = "HandRight 0 0.185 2 ";
    private const string Away = "HandRight 0.6 0.185 2 ";

    public JobTests()
    {
        Program.Start();
    }

    /// <summary>
    /// With the default of 1 this calls Step once; Play("", 600) calls Step 600 times with the same
    /// line.
    /// </summary>
    private static void Play(string line, int frames = 1)
    {
        for (int i = 0; i < frames; i++) Program.Step(line);
    }

    private static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Looks up the cursor data by body id 1, the only id used in these recording lines.
    /// </summary>
    private static IDataTuple Cursor => RHCursor.GetFromRCursorsGO(1);

    /// <summary>
    /// Compares each axis with a tolerance of 0.01, so an expected 30.01 passes against an actual
    /// 30.005.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 0.01);
        Assert.Equal(expected.y, actual.y, 0.01);
        Assert.Equal(expected.z, actual.z, 0.01);
    }

    [Fact]
    public void BodyObjectsAreRefreshedGoWhenTheBodyIsLostAndComeBackWithIt()
    {
        Play(Body + LeftDown + OnHeart);
        // Only SpineMid is given, with the same y of 0.1 as in the placement test, so the organ is
        // expected at that test's y of 54.37.
        Play("body 1 High SpineMid 0 0.1 2");
        Assert.Equal(54.37f, Find("Full Organ").transform.position.y, 0.01);

        // An empty line means no body is tracked, so every object tied to body 1 must be gone.
        Play("");
        foreach (string name in new[] { "Body:1", "RCursor", "LCursor", "Label(Clone)", "InfoBlock(Clone)" })
            Assert.Null(Find(name));

        Play(Body + LeftDown + OnHeart);
        // The rebuilt cursor must hang under the new body object, not be left over from the lost
        // one.
        Assert.Equal("Body:1", Find("RCursor").transform.root.name);
    }

    [Fact]
    public void OrganModelSitsAtSpineMidPlusOffsetsAndHidesWhileItCannotBePlaced()
    {
        Play("body 1 High SpineMid 0.2 0.1 2");
        Near(new Vector3(108.14f, 54.37f, -150.1f), Find("Full Organ").transform.position);

        // With a depth of 0 the joint cannot be placed, so the model is hidden and kept in
        // InactiveGOArr under the body id.
        Play("body 1 High SpineMid 0.2 0.1 0");
        Assert.Null(Find("Full Organ"));
        Assert.True(InactiveGOArr.InactiveObject.ContainsKey(1));
    }

    [Fact]
    public void RightCursorMovesAThirdOfTheWayAndShrinksAndTheLeftHandAboveTheHeadHolds()
    {
        Play(Body + LeftDown + OnHeart);
        Near(new Vector3(0, 30.01f, 44.7f), Find("RCursor").transform.position);
        Assert.Equal(0.5f, Find("RCursor").transform.localScale.x);
        Assert.False(Cursor.StickOrgan);

        Play(Body + LeftUp + OnHeart);
        Assert.True(Cursor.StickOrgan);
    }

    [Fact]
    public void LowConfidenceJumpsToTheMeanOfFiveSamplesAndANonFiniteJointReleasesTheHold()
    {
        Play(Body + LeftUp + OnHeart);
        Vector3 start = Find("RCursor").transform.position;
        // All five Low frames keep the left hand raised; the cursor must stay where the last High
        // frame put it.
        foreach (string x in new[] { "0.1", "0.2", "0.3", "0.4", "0.5" })
            Play("body 1 Low SpineMid 0 0 2 Head 0 0.5 2 " + LeftUp + "HandRight " + x + " 0 2");
        Near(start, Find("RCursor").transform.position);

        // The sixth Low sample is the one expected to move the cursor, and the hold stays on
        // because the left hand is still up.
        Play("body 1 Low SpineMid 0 0 2 Head 0 0.5 2 " + LeftUp + "HandRight 0.9 0 2");
        Near(new Vector3(162.21f, 0, 149), Find("RCursor").transform.position);
        Assert.True(Cursor.StickOrgan);

        // The left hand is still raised here, so only the non-finite Head value can clear
        // StickOrgan.
        Play(Body + LeftUp + OnHeart + "Head 0 -Infinity 2");
        Assert.False(Cursor.StickOrgan);
    }

    [Fact]
    public void LeftCursorHasItsOwnSphereAndMakesItsHandSpheresOnce()
    {
        Play(Body + LeftDown + OnHeart, 3);
        Assert.Equal("Body:1", Find("LCursor").transform.root.name);
        // After three frames, exactly one printed line may start with Off(Clone); Multiline makes
        // ^ match at the start of every line.
        Assert.Single(Regex.Matches(Engine.Print(), @"^Off\(Clone\)", RegexOptions.Multiline));
        Assert.DoesNotContain("On(Clone)", Engine.Print());
    }

    [Fact]
    public void LabelAtTheSpineBaseNamesTheHoveredOrganOrNone()
    {
        // Ten frames are played so that the partly moving cursor can reach the heart.
        Play(Body + LeftDown + OnHeart, 10);
        GameObject label = Find("Label(Clone)");
        Assert.Equal("Heart", label.GetComponent<TextMesh>().text);
        Near(new Vector3(0, -108.14f, 150), label.transform.position);

        // The same label object is checked again, so the label is reused rather than rebuilt.
        Play(Body + LeftDown + Away, 10);
        Assert.Equal("None", label.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void InfoCardOfTheHoveredOrganShowsAtTheHeadScaledByDistanceAndHidesOverNothing()
    {
        Play(Body + LeftDown + OnHeart, 10);
        Near(new Vector3(0, 270.34f, 149), Find("Heart card(Clone)").transform.position);
        Assert.Equal(0.5f, Find("InfoBlock(Clone)").transform.localScale.x);

        Play(Body + LeftDown + Away, 10);
        Assert.DoesNotContain("card(Clone)", Engine.Print());
    }

    /// <summary>
    /// Hovers over the heart for 10 frames, raises the left hand for 2 frames to grab it, then
    /// drags with the given right hand for 15 frames.
    /// </summary>
    private static Transform GrabHeartAndDrag(string hand)
    {
        Play(Body + LeftDown + OnHeart, 10);
        Play(Body + LeftUp + OnHeart, 2);
        Play(Body + LeftUp + hand, 15);
        return Find("Heart").transform;
    }

    [Fact]
    public void LeftHandAboveTheHeadGrabsTheHoveredOrganAndItFollowsTheCursor()
    {
        Transform heart = GrabHeartAndDrag("HandRight 0.2 0.185 2");
        // The range only requires the heart to have moved toward the cursor, not to have reached
        // it.
        Assert.InRange(heart.position.x, 100, 108.14);
        Assert.InRange(heart.position.y, 99, 101);
    }

    [Fact]
    public void LabelAndCardKeepTheHeldOrganWhileTheCursorIsOnAnother()
    {
        // The contact child of the cursor reports the Stomach, but the label and card must stay on
        // the held Heart.
        GrabHeartAndDrag("HandRight 0.185 0.0006 2");
        Transform contact = Find("RCursor").transform.GetChild(0);
        Assert.Equal("Stomach", contact.GetComponent<CollideScript>().OrganCollider.name);
        Assert.Equal("Heart", Find("Label(Clone)").GetComponent<TextMesh>().text);
        Assert.NotNull(Find("Heart card(Clone)"));
    }

    [Fact]
    public void RightHandAloneAboveTheHeadPutsTheOrgansBack()
    {
        Transform heart = GrabHeartAndDrag("HandRight 0.2 0.185 2");
        // While the left hand is still up, the raised right hand must not return the heart yet.
        Play(Body + LeftUp + "HandRight 0 0.7 2");
        Assert.InRange(heart.localPosition.x, 100, 108.14);

        // Lowering the left hand while keeping the right one raised returns the heart to local (0,
        // 100, 0) within 2 frames.
        Play(Body + LeftDown + "HandRight 0 0.7 2", 2);
        Near(new Vector3(0, 100, 0), heart.localPosition);
    }

    [Fact]
    public void HoveredOrganGlowsRedHeldOneYellowAndNoneAfterTheCursorLeaves()
    {
        Play(Body + LeftDown + OnHeart, 10);
        // The material is read once, and the later colour checks read from that same instance.
        Material heart = Find("Heart").GetComponent<Renderer>().material;
        Color red = heart.GetColor("_EmissionColor");
        Assert.Equal(0.248, red.r, 0.001);
        Assert.Equal(0, red.g);

        Play(Body + LeftUp + OnHeart, 2);
        Assert.Equal(0.248, heart.GetColor("_EmissionColor").g, 0.001);

        Play(Body + LeftDown + Away, 10);
        Assert.Equal(0, heart.GetColor("_EmissionColor").r);
    }

    [Fact]
    public void CursorPlaysItsSoundWhenItEntersAnOrgan()
    {
        Play(Body + LeftDown + Away, 10);
        AudioSource sound = Find("RCursor").transform.GetChild(0).GetComponent<AudioSource>();
        // The count is taken after the cursor has settled away from every organ, so only entering
        // the heart adds the one play.
        int before = sound.plays;
        Play(Body + LeftDown + OnHeart, 10);
        Assert.Equal(before + 1, sound.plays);
    }

    [Fact]
    public void SkeletonHasASphereAJointAndBonesColouredByTrackingState()
    {
        Play(Body + LeftDown + OnHeart + "Neck? 0 0.4 2");
        LineRenderer Bone(string joint) => Find(joint).GetComponent<LineRenderer>();
        Near(new Vector3(0, 0, -0.1f), Find("SpineMid").transform.position);
        // SpineBase is expected green at both ends, and the Neck? entry turns only the Neck bone's
        // start red.
        Assert.Equal((Color.green, Color.green), (Bone("SpineBase").startColor, Bone("SpineBase").endColor));
        Assert.Equal((Color.red, Color.green), (Bone("Neck").startColor, Bone("Neck").endColor));
        Assert.Equal(Color.black, Bone("SpineMid").endColor);
        Assert.False(Bone("Head").enabled);
    }

    [Fact]
    public void DebugSphereSitsTenUnitsAboveSpineMid()
    {
        Play("body 1 High SpineMid 0.2 0.1 2");
        // Takes the second object tagged Body and looks for its own Full Organ child, not the one
        // Find returns.
        Transform sphere = GameObject.FindGameObjectsWithTag("Body")[1].transform.Find("Full Organ");
        Near(new Vector3(108.14f, 64.07f, -0.1f), sphere.position);
    }

    [Fact]
    public void ColourViewFillsTheOrthographicCamera()
    {
        Play("");
        Near(new Vector3(1920, 1080, 0.1f), Find("ColorView").transform.localScale);
    }

    [Fact]
    public void MainGivesWayToCreditsAfterTwentySecondsAndCreditsToMainAfterTen()
    {
        // After 600 frames Main is still active; the next frame must bring in Credits.
        Play("", 600);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play("");
        Assert.NotNull(Find("Credits"));
        Play("", 300);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Play("");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void EnterReloadsMainAndEscapeQuits()
    {
        // Return is given in the same line as a body, yet the reload leaves no RCursor, only the
        // Cursors object.
        Play(Body + LeftDown + OnHeart + "key Return");
        Assert.Null(Find("RCursor"));
        Assert.NotNull(Find("Cursors"));
        Assert.False(Engine.Quitting);

        Play("key Escape");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void CoorUtilsMapsIntoTheColourViewAndValidPosRejectsWhatTheMapperCannotPlace()
    {
        Play("");
        BodySourceManager manager = Find("BodySourceManager").GetComponent<BodySourceManager>();
        Near(new Vector3(540.69f, -270.34f, -0.1f), CoorUtils.DepthToColor(new CameraSpacePoint { X = 1, Y = -0.5f, Z = 2 }, manager));
        // A point at depth 0 maps to a position that ValidPos rejects, which is the same case that
        // hides the organ model.
        Assert.False(CoorUtils.ValidPos(CoorUtils.DepthToColor(new CameraSpacePoint { X = 1, Y = 1, Z = 0 }, manager)));
        // The float overload rejects NaN, and a finite vector with negative parts still passes.
        Assert.False(CoorUtils.ValidPos(float.NaN));
        Assert.True(CoorUtils.ValidPos(new Vector3(1, -2, 3)));
    }
}
