/*
 * Drives a wheel-collider car from pointer input and eases a follow camera after it. Unless a
 * collision is staying, each FixedUpdate runs Move, which turns the pointer position into a gear
 * state and a steer direction and feeds them to the Animator and wheels. GetSpeed then samples
 * horizontal motion and CamPoser moves the camera holder. The steer direction is shared through
 * destination_static, which CarAnimation also writes.
 */
using UnityEngine;

public class CarAnim : MonoBehaviour
{
    public SteerDestination destination;
    public Animator animator;
    public GameObject sampleCar;
    public static SteerDestination destination_static;
    private bool crashing = false;

    public CarInput carInput;
    public float thrustTorque;
    [SerializeField]
    private WheelCollider[] m_WheelColliders = new WheelCollider[4];

    [SerializeField]
    private float maxBreakPower = 1000f;

    public float maxMotorTorque = 400f; // maximum torque the motor can apply to wheel

    private float speed; 
    private float oldposeX = 0f;
    private float ticktime = 0.02f;
    private float timer = 0f;

    private float movingdiff = 0f;

    public float camPanner = 7f;
    private float camPanSmoothTimer;
    public Transform carForward;
    public Transform camHolder_car;
    public int cameraSmooth = 10;

    private float lerpCameraRotationY;
    public float accel = 1f;

    [SerializeField]
    private float m_Downforce = 100f;

    private void Start()
    {

    }
   private void OnCollisionStay()
    {
        crashing = true;
    }
    private void OnCollisionExit()
    {
        crashing = false;
    }
    private void FixedUpdate()
    {
		        if (Input.GetKeyDown(KeyCode.R) && Application.isEditor) Application.LoadLevel(Application.loadedLevel);

        // While crashing is set by OnCollisionStay, no torque, brake, animator or camera update
        // happens until OnCollisionExit clears it.
        if (crashing) return;
        Move();
        speed = GetSpeed();
        CamPoser();
    }
    public void Move()
    {
        accel = 0f;

        bool pressed = Input.GetMouseButton(0);
        Vector3 finalPose = transform.position;
        Vector3 finalEuler = transform.eulerAngles;
        if (pressed)
        {
            // Maps pointer x to -1..1 across the screen, times maxMotorTorque. On a 1000 px
            // screen, x 750 gives (750-500)/1000*2*400 = 200. Any point left of centre is negative
            // and selects Stop. The number itself is later replaced by the gear's fixed accel.
            accel = (Input.mousePosition.x - Screen.width / 2f) / Screen.width * 2 * maxMotorTorque;
            carInput = CarInput.TopGear;
        }
        // Releasing after TopGear coasts in Go, but releasing after Stop keeps full brakes on
        // until a press right of centre.
        if (!pressed && carInput == CarInput.TopGear)
        {
            carInput = CarInput.Go;
        }
        if (accel < 0)
        {
            carInput = CarInput.Stop;
        }

        if (pressed)
        {
            // Above the middle steers Up and below steers Down; exactly on the middle, or not
            // pressing, keeps the last direction.
            if (Input.mousePosition.y > Screen.height / 2f)
                destination_static = SteerDestination.Up;
        }
        if (pressed)
        {
            if (Input.mousePosition.y < Screen.height / 2f)
                destination_static = SteerDestination.Down;
        }
        animator.SetFloat("speed", speed * 1.5f);

        destination = destination_static;

        switch (destination)
        {
            case SteerDestination.Down:
                animator.SetInteger("destination", -1);
                break;
            case SteerDestination.Forward:
                animator.SetInteger("destination", 0);
                break;
            case SteerDestination.Up:
                animator.SetInteger("destination", 1);
                break;
        }

        float Breakpower = 0;
        switch (carInput)
        {
            case CarInput.Stop:
                accel = 0f;
                Breakpower = maxBreakPower;
                break;
            case CarInput.Go:
                accel = .5f;
                break;
            case CarInput.TopGear:
                accel = 1f;
                break;
            case CarInput.Turn:
                break;
        }
        Vector3 finalpos = transform.position;
        // The car's z is pinned to the animated transform each step rather than left to physics.
        finalpos.z = animator.transform.position.z;
        transform.position = finalpos;
        // With maxMotorTorque 400, TopGear gives 400, Go gives 200, and Stop gives 0 with
        // maxBreakPower on every wheel.
        thrustTorque = maxMotorTorque * accel;
        for (int i = 0; i < 4; i++)
        {
            m_WheelColliders[i].motorTorque = thrustTorque;
        }

        for (int i = 0; i < 4; i++)
        {
            m_WheelColliders[i].brakeTorque = Breakpower;
        }
        Vector3 euler = sampleCar.transform.localEulerAngles;
        euler.z = 0f;
        euler.x = transform.eulerAngles.x;
        transform.eulerAngles = euler;
        AddDownForce();
    }
    private float GetSpeed()
    {
        float result = speed;
        // Speed is re-measured only every 0.02 s as the absolute x change since the last sample;
        // between samples the old value is returned.
        if (Time.time > timer)
        {
            timer = Time.time + ticktime;
            movingdiff = transform.position.x - oldposeX;
            result = Mathf.Abs(movingdiff);
            oldposeX = transform.position.x;
        }
        return result;
    }
    void CamPoser()
    {
        // The smoothed lead grows with speed times camPanner and places carForward ahead. The
        // holder then eases toward its x, 0.37 above the car, keeping its own z.
        camPanSmoothTimer = Mathf.Lerp(camPanSmoothTimer, Mathf.Abs(speed * camPanner), Time.deltaTime);
        carForward.position = transform.position + transform.forward * camPanSmoothTimer;
        Vector3 destinationCamHolder = new Vector3(carForward.position.x, transform.position.y + 0.37f, camHolder_car.position.z);
        camHolder_car.position =Vector3.Lerp(camHolder_car.position, destinationCamHolder, Time.deltaTime * cameraSmooth);
    }
    private void AddDownForce()
    {
        for (int i = 0; i < 4; i++)
        {
            // Adds a downward push on each wheel's rigidbody that grows with that rigidbody's
            // speed.
            m_WheelColliders[i].attachedRigidbody.AddForce(-transform.up * m_Downforce * m_WheelColliders[i].attachedRigidbody.velocity.magnitude);
        }
    }
}
