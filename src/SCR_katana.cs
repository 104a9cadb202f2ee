using UnityEngine;

[System.Serializable]
public class SCR_katana : MonoBehaviour
{
	private Transform glowMesh; //Handle to katana glow plane mesh
	private Vector3 glowColour; //Glow colour must be defined here due to private variable restrictions and custom colours not being possible
	private float glowAlpha; //Used in glow shader calculatuions to procedurally generate consistent glow
	/// <summary>
	/// One pulse rises to alpha 1 at 17/s and falls to 0.3 at 12/s. After the last peak alpha fades
	/// to 0 at 8/s and the mesh is hidden.
	/// </summary>
	private int glowState; //Used by glow functionality to procedurally cause a consistent (3)strobe instance of glow alpha intensity, 0-idle(hidden), 1-positive, 2-negative
	private int glowTotal; //Used by glow functionality to determin amount of full cycles to occur before idle

	public virtual void Awake()
	{
		glowMesh = transform.Find("katanaGlow");
		glowColour = new Vector3(0.2f,0.75f,1f);
		glowMesh.renderer.enabled = false;
	}

	public virtual void Update()
	{
		if(glowState > 0) updateGlow();
	}

	private void updateGlow()
	{
		//glowState = 1 = positive alpha
		//glowState = 2 = negative alpha

		if(glowState == 1)
		{
			glowAlpha = Mathf.MoveTowards(glowAlpha,1,Time.deltaTime*17);
			// MoveTowards lands exactly on its target, so the equality checks are reached.
			if(glowAlpha==1)
			{
				glowTotal--;
				glowState = 2;
			}
		}
		else
		{
			// Fade-out starts only when glowTotal is exactly zero after a peak.
			if(glowTotal == 0)
			{
				glowAlpha = Mathf.MoveTowards(glowAlpha,0,Time.deltaTime*8);
				if(glowAlpha==0)
				{
					glowState = 0;
					glowMesh.renderer.enabled = false;
				}
			}
			else
			{
				glowAlpha = Mathf.MoveTowards(glowAlpha,0.3f,Time.deltaTime*12);
				if(glowAlpha==0.3f) glowState = 1;
			}
		}
		
		displayGlow();
	}

	private void displayGlow()
	{
		glowMesh.renderer.material.SetColor("_TintColor", new Color(glowColour.x,glowColour.y,glowColour.z,glowAlpha*0.5f));
		Vector3 glowScale = glowMesh.transform.localScale;
		// At full alpha the glow plane is 1.045 long and 1.0075 wide, and the blade brightens from
		// grey 0.5 to 1.0.
		glowScale.z = 1 + glowAlpha*0.045f;
		glowScale.y = 1 + glowAlpha*0.0075f;
		glowMesh.transform.localScale = glowScale;
		this.renderer.material.SetColor("_Color", new Color(0.5f + glowAlpha*0.5f,0.5f + glowAlpha*0.5f,0.5f + glowAlpha*0.5f,1));
	}

	/// <summary>
	/// For example, glow(3) gives three peaks with dips to 0.3 between them before fading out.
	/// </summary>
	public virtual void glow(int gt)//Called by SCR_ninjaControl to enable glow use
	{
		glowTotal = gt;
		glowAlpha = 0;
		glowState = 1;
		displayGlow();
		glowMesh.renderer.enabled = true;
	}
}
