/*
 * Fires a limited number of bullets while the shooting skill is active. OnEnable resets the count
 * and, on non-phones, fires once; Update fires on J or when TouchReleaseSkill from the base class
 * reports true. Each shot plays a sound, spawns Bullet ahead of this object plus optional
 * BulletEffect, and pushes the player back. At zero bullets the component disables itself and
 * OnDisable returns Skills to normal.
 */
using UnityEngine;
using UnityEngine.UI;


public class Shooting : ReleaseSkillTouch
{
	public float BackwardEffectForce = 100f;
	
	public GameObject Bullet;
	public float forward_offset=1.5f;
	public int BulletCount=3;
	[Header("Optional")]
	public GameObject BulletEffect;

	Transform player;
	
	Material normalMaterial;
	string skillReleasingKey;
	int bulletCount;
	float backwardEffectForce;

	AudioManager audio_manager;
	
	void OnEnable()
	{
		audio_manager=GameObject.Find("GameManager").GetComponent<AudioManager>();
		bulletCount=BulletCount;
		player=GameObject.FindGameObjectWithTag("Player").transform;
		if(player==null)
		{
			Debug.LogError("Shooting Script: No player found!");
		}
		normalMaterial= FindObjectOfType<Skills>().NormalMaterial;
		skillReleasingKey=PlayerPrefs.GetString("Skill-Releasing");

		//  Magic quick fix
		backwardEffectForce=BackwardEffectForce*player.GetComponent<Rigidbody>().mass;
		//  Not a phone: shoot once on enable
		if(!GameManagrer.singleton.GetComponent<DeviceManager>().IsPhone){
				
				if (bulletCount >= 1)
				{
						bulletCount -= 1;
						Shoot();
				}
				if(bulletCount<=0)
				{
					this.enabled=false;
				}
		}

	}
	// For PC, key press or touch release
	void Update ()
	{
		//	Cheating Code
		if(Input.GetKeyDown(KeyCode.J) || TouchReleaseSkill())
		{
				if (bulletCount >= 1)
				{
						bulletCount -= 1;
						Shoot();
				}
				
				if(bulletCount<=0)
				{
					this.enabled=false;
				}
		}
	}

	//	skills to do after releasing bullet 
	void Shoot()
	{
		audio_manager.PlayFireBulletEffect();
		Instantiate(Bullet,transform.position+Vector3.forward*forward_offset,Quaternion.identity);
		Effect();
		
	}


	//	Skill Releasing skill
	void Effect()
	{
		if(BulletEffect!=null)
		{
			//	Create fire effect per shoot
			Instantiate(BulletEffect,transform.position,Quaternion.identity);
			
		}
		//	Make player push back when shoot
		Vector3 forceBack=new Vector3(0,0,-backwardEffectForce);
		// The impulse was multiplied by the player's mass, so its z speed drops by
		// BackwardEffectForce, 100 by default, whatever the mass.
		player.GetComponent<Rigidbody>().AddForce(forceBack,ForceMode.Impulse);
		
	}
    void OnDisable()
    {
        FindObjectOfType<Skills>().ReleasingSkill = false;
        FindObjectOfType<Skills>().SetState("normal");
    }
}
