/*
 * Splits root-motion control between an Animator and a NavMeshAgent found in the children:
 * OnAnimatorMove takes rotation from the animator or from the agent's desired velocity, and can
 * feed the animation's movement into the agent's velocity.
 */
using UnityEngine;

public class AIRootMotion : MonoBehaviour {

	Animator animator;
	UnityEngine.AI.NavMeshAgent agent;

	public enum Crl 
	{
		Animator,				//animator root motion
		Agent
	}

	/// <summary>
	/// Defaults to Animator, the enum's first member, while rotation defaults to Agent.
	/// </summary>
	Crl veloCrl;
	Crl rotationCrl = Crl.Agent;

	// Use this for initialization
	void Start () {
		animator = GetComponentInChildren<Animator> ();
        agent = gameObject.GetComponentInChildren<UnityEngine.AI.NavMeshAgent>();

        // if agent null => add component agent
        if(agent == null)
        {
            agent = gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
        }
	}

	//public methods

	public void SetRotationControlledBy ( Crl controller )
	{
		rotationCrl = controller;
	}

	public void SetVeloControlledBy ( Crl controller )
	{
		veloCrl = controller;
	}


	//root motion callback
	void OnAnimatorMove () 
	{
		// A zero desired velocity leaves the rotation unchanged, which keeps LookRotation off a
		// zero vector.
		if ( rotationCrl == Crl.Animator )
				transform.rotation = animator.rootRotation;
		else
			// if rotationCrl == Crl.Agent
			if ( agent != null && rotationCrl == Crl.Agent && agent.desiredVelocity != Vector3.zero)
			transform.rotation = Quaternion.LookRotation(agent.desiredVelocity);
		

		// Velocity is displacement over the frame time, e.g. 0.05 m in 0.02 s gives 2.5 m/s.
		if (agent != null)
		if ( veloCrl == Crl.Animator )	
				agent.velocity = animator.deltaPosition / Time.deltaTime;
	}


}
