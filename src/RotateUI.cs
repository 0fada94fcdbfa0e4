using UnityEngine;

public class RotateUI : MonoBehaviour
{
    /*
     * This script components rotates at the rate of 100 degrees per second
     * 
     * An element rotates in the -z axis at an appropriate speed
     *
     * Applied to the tip of pencils
     */
    public int rotateType; //0 is regular, 1 is counter clockwise, 2 is double, 3 is quadratic

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Any value outside 0 to 3 logs a message every frame and leaves the element still.
        if (rotateType == 0)
        {
            baseRotate();
        }
        else if(rotateType == 1)
        {
            counterClockwiseRotate();
        }
        else if(rotateType == 2)
        {
            doubleSpinRotate();
        }
        else if(rotateType == 3)
        {
            quadraticRotate();
        }
        else
        {
            Debug.Log("Rotating UI element does not have currently valid rotateType");
        }
    }

    //base rotation
    void baseRotate()
    {
        transform.Rotate(-Vector3.forward * Time.deltaTime * 100);
    }

    //counter rotation
    void counterClockwiseRotate()
    {
        transform.Rotate(Vector3.forward * Time.deltaTime * 100);
    }

    //Varies the spin speed with the rotation of the given pencil tip
    void doubleSpinRotate()
    {
        // This is the quaternion's z component, not an angle in degrees; for a pure z rotation it
        // lies between -1 and 1.
        var z = transform.rotation.z; //the value of the z axis is the current value the elements local rotation axis is
        //speed follows a quadratic in z: fastest at z = 0 and z = 1, slowest around z = 0.5
        var t = ((3.8f) * z * z) - (3.8f * z) + 1;
        // Not scaled by Time.deltaTime, so t is degrees per frame. For example z = 0 gives 1 and z
        // = 0.5 gives 0.05.
        transform.Rotate(-Vector3.forward *t);
    }

    //Spins really fast as the tip of the given pencil nears the top
    void quadraticRotate()
    {
        var z = transform.rotation.z;
        // Needed because Math.Pow of a negative base with the non-integer exponent 3.1 returns
        // NaN.
        z = Mathf.Abs(z);
        var t =((float)System.Math.Pow(z, 3.1)*0.8f) + 0.1f; //spins really fast as the given pencil nears the top, I raised z to 3.1 instead of 3 because unity considered -0^3 and 0^3 to be the same value, which it isnt mathamatically
        // This is also per frame: z = 0 gives 0.1 degrees and z = 1 gives 0.9 degrees.
        transform.Rotate(-Vector3.forward * t);
    }

}
