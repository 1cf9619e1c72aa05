/*
 * Spins a Rigidbody wheel with torque around its local x axis while the up or down arrow is held,
 * and feeds its spin to a material's _MotionAmount property.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody
                .AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f),
                ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody
                .AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f),
                ForceMode.Acceleration);
        }

        // maxAngularVelocity is 100, so this spans -1 to 1 before clamping. A spin of -40 on x
        // gives 0.4, which is clamped to 0.25.
        float motion = -m_Rigidbody.angularVelocity.x / 100f;

        if (motionVectorRenderer)
        {
            motionVectorRenderer.material
                .SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motion, -0.25f, 0.25f));
        }
    }
}
