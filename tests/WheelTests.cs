
/// <summary>
/// Checks that holding the up arrow makes the example wheel controller write a rising motion amount
/// into its renderer's material, which tops out at a quarter.
/// </summary>
public class WheelTests : World
{
    [Fact]
    public void Holding_the_up_arrow_spins_the_wheel_and_sends_the_motion_amount_clamped_to_a_quarter()
    {
        var wheel = Inactive<ExampleWheelController>("Wheel");
        wheel.gameObject.AddComponent<Rigidbody>().useGravity = false;
        wheel.acceleration = 10f;
        var renderer = new GameObject("MotionVectors").AddComponent<MeshRenderer>();
        renderer.material = new Material(null);
        wheel.motionVectorRenderer = renderer;
        // The wheel was built inactive so that its rigidbody, acceleration and renderer are all
        // set before it is switched on.
        wheel.gameObject.SetActive(true);
        int motionAmount = Shader.PropertyToID("_MotionAmount");

        Host.HoldKey(KeyCode.UpArrow, true);
        Host.Run(0.5f);
        float early = renderer.material.floats[motionAmount];
        Assert.InRange(early, 0.01f, 0.2f);

        // After ten more seconds of holding the key, the value is expected to sit at exactly the
        // cap.
        Host.Run(10f);
        Assert.Equal(0.25f, renderer.material.floats[motionAmount]);
    }
}
