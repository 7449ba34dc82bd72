using UnityEngine;

/// <summary>
/// Switches the rider under MotorBody/Man between Animator control and physics. Init must run
/// before ragdolled or AddForce is used.
/// </summary>
public class RagdollHelper : MonoBehaviour
{

	enum RagdollState
	{
		Animated,   //Mecanim is fully in control
		Ragdolled   //Mecanim turned off, physics controls the ragdoll
	}


	//Represents each of the ragdoll parts that has a rigidbody and can be turned on or off
	public class BodyPart
	{
		public Transform mTran;
		public Rigidbody rigid;
        public Collider collider;

		//Creates a BodyPart object and records the information
		public BodyPart(Rigidbody rig)
		{
			mTran = rig.transform;
			rigid = rig;
            // Expects a Collider on the same object as each rigidbody.
            collider = mTran.GetComponent<Collider>();
		}

		//Turns the ragdoll part on or off
		public void setRagdoll(bool value)
		{
			rigid.isKinematic = !value;
			rigid.useGravity = value;
            collider.enabled = value;
		}
	}

    private RagdollState state = RagdollState.Animated;
    private Animator anim;
    private BodyPart[] bodyparts; 
    private Rigidbody Spine;
    private Rigidbody Chest;

    public int Weight_Spine = 1;
    public int Weight_Chest = 1;	

	//Initializes all the ragdoll parts, stores the animation info for the helper, and then disables the ragdoll
	public void Init()
	{
        state = RagdollState.Animated;

        Transform Man = transform.Find("MotorBody/Man");
        anim = Man.GetComponent<Animator>();
        Spine = Man.Find("Bip002").GetComponent<Rigidbody>();
        Chest = Man.Find("Bip002/Bip002 Pelvis/Bip002 Spine/Bip002 Spine1").GetComponent<Rigidbody>();

        // Scales the mass each time Init runs. For example, a weight of 2 doubles the mass, so an
        // impulse moves that part half as fast.
        Spine.mass *= Weight_Spine;
        Chest.mass *= Weight_Chest;

		Rigidbody[] rigs = Man.GetComponentsInChildren<Rigidbody>();
        bodyparts = new BodyPart[rigs.Length];
		for (int i = 0, len = rigs.Length; i < len; i++)
		{
            bodyparts[i] = new BodyPart(rigs[i]);
		}

		//make sure its turned off
		setRagdoll(false);
	}
	
	//Set's the ragdoll state to on or off
	public bool ragdolled
	{
		get
		{
			return state != RagdollState.Animated;
		}
		set
		{
			// Acts only on a real state change, so setting the same value twice does nothing.
			if (value)
			{
				if (state == RagdollState.Animated)
				{
					// Physics is switched on before the Animator stops, so the body takes over
					// from the last animated pose.
					setRagdoll(true);
					anim.enabled = false;
					state = RagdollState.Ragdolled;
				}
			}
			else
			{
				if (state == RagdollState.Ragdolled)
				{
					setRagdoll(false);
					anim.enabled = true;
					state = RagdollState.Animated;
				}
			}
		}
	}

	//Loops through each body part and turns the ragdoll state on or off for each
	void setRagdoll(bool newValue) 
	{
		for (int i = 0, len = bodyparts.Length; i < len; i++)
		{
			bodyparts[i].setRagdoll(newValue);
		}
	}

    public void AddForce(Vector3 force)
    {
        Spine.AddForce(force, ForceMode.Impulse);
    }
}
