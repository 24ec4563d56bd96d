/*
 * Keeps a ship's hit points and kill count and shows them in its looks. Every damage or kill
 * reruns UpdateUI, which loads textures from Resources by name to recolour the trails, the jet
 * mesh and the optional UI panel. Health starts at 4. The ship dies when health reaches exactly 0,
 * which flags it dead and hands off to the GameContoller on the GameManager object.
 * EnemyController and PlayerController forward their damage calls here.
 */
using UnityEngine;

/*Attach to the x-wing game object and controls the health points
 * of the player.
 */
public class HealthController : MonoBehaviour {

	int health;
	string myId;
	public GameObject UI;
	public GameObject jet;
	GameObject gameManager;
	int kills;
	bool dead;

	/// <summary>
	/// Channel values are written on a 0 to 255 scale and divided by 255 to fit Unity's 0 to 1
	/// colour range.
	/// </summary>
	private static Color highColor = new Color(20.0f/255, 236.0f/255, 178.0f/255);
	private static Color midColor = new Color(236.0f/255, 223.0f/255, 20.0f/255);
	private static Color lowColor = new Color(236.0f/255, 71.0f/255, 20.0f/255);

	// Use this for initialization
	void Start () {
		health = 4;
		kills = 0;
		dead = false;
		gameManager = GameObject.Find ("GameManager");
	}

	private bool Palindrome(string mystring){
		for (int i = 0; i < mystring.Length; i++) {
			if(mystring[i] != mystring[mystring.Length - 1 - i]){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Die is reached only when health lands on exactly 0. The vibration and the UI refresh after
	/// it run on every hit.
	/// </summary>
	public void TakeDamage(int dmg){
		health -= dmg;
		if (health == 0) {
			Die();
		}
		Handheld.Vibrate ();
		UpdateUI ();
	}

	private void UpdateUI(){
		// Trail texture and jet colour depend on health alone. Health 3, 2 and 1 pick the High,
		// Mid and Low assets, and any other value, including the starting 4, leaves them
		// unchanged.
		if(health == 3){
			Texture trail = Resources.Load("Trail_High") as Texture;
			TrailRenderer[] particles = GetComponentsInChildren<TrailRenderer> ();
			foreach(TrailRenderer par in particles){
				par.material.SetTexture("_MainTex", trail);
			}
			jet.GetComponent<MeshRenderer>().material.color = highColor;
		}else if(health == 2){
				Texture trail = Resources.Load("Trail_Mid") as Texture;
				TrailRenderer[] particles = GetComponentsInChildren<TrailRenderer> ();
				foreach(TrailRenderer par in particles){
					par.material.SetTexture("_MainTex", trail);
				}
			jet.GetComponent<MeshRenderer>().material.color = midColor;
			}else if(health == 1){
					Texture trail = Resources.Load("Trail_Low") as Texture;
					TrailRenderer[] particles = GetComponentsInChildren<TrailRenderer> ();
					foreach(TrailRenderer par in particles){
						par.material.SetTexture("_MainTex", trail);
					}
				jet.GetComponent<MeshRenderer>().material.color = lowColor;
				}
		// The UI texture name combines the health level and the kill count, so health 2 with 1
		// kill loads UI_Mid_1. Kill counts above 3 select nothing and keep the current texture.
		if (UI != null) {
			if(kills==0){
				if(health==3){
					Texture trail = Resources.Load("UI_High_0") as Texture;
					UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);
				}else if(health==2){
						 Texture trail = Resources.Load("UI_Mid_0") as Texture;
						UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);
					}else if(health==1){
							Texture trail = Resources.Load("UI_Low_0") as Texture;
							UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);
							}

			 } else if(kills==1){
						if(health==4){
							Texture trail = Resources.Load("UI_Max_1") as Texture;
							UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);
						}else if(health==3){
							Texture trail = Resources.Load("UI_High_1") as Texture;
							UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);
						}else if(health==2){
							Texture trail = Resources.Load("UI_Mid_1") as Texture;
							UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);
						}else if(health == 1){
							Texture trail = Resources.Load("UI_Low_1") as Texture;
							UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);	
						}
						} else if(kills == 2){
									if(health==4){
										Texture trail = Resources.Load("UI_Max_2") as Texture;
										UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);
									}else if(health==3){
										Texture trail = Resources.Load("UI_High_2") as Texture;
										UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);
									}else if(health==2){
										Texture trail = Resources.Load("UI_Mid_2") as Texture;
										UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);
									}else if(health == 1){
										Texture trail = Resources.Load("UI_Low_2") as Texture;
										UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);	
									}
									} else if(kills == 3){
												if(health==4){
													Texture trail = Resources.Load("UI_Max_3") as Texture;
													UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);
												}else if(health==3){
													Texture trail = Resources.Load("UI_High_3") as Texture;
													UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);
												}else if(health==2){
													Texture trail = Resources.Load("UI_Mid_3") as Texture;
													UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);
												}else if(health == 1){
													Texture trail = Resources.Load("UI_Low_3") as Texture;
													UI.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", trail);	
												}
												}


		}
	}

	/// <summary>
	/// dead is set before the GameContoller is notified, so isDead already returns true during both
	/// calls.
	/// </summary>
	private void Die(){
		dead = true;
		Debug.Log (this.gameObject.name + " is dead: " + dead);
		gameManager.GetComponent<GameContoller>().CheckGameState();
		gameManager.GetComponent<GameContoller> ().Destroy (myId);
	}

	/// <summary>
	/// The ID stored here is what Die passes to the GameContoller's Destroy.
	/// </summary>
	public void SetID(string id){
		myId = id;
	}

	public string getID(){
		return myId;
	}

	public int getHealth(){
		return health;
	}

	/// <summary>
	/// Each kill refreshes the UI so the kill count in the panel texture stays current.
	/// </summary>
	public void addKill(){
		kills++;
		UpdateUI ();
	}
	public int getKills(){
		return kills;
	}

	public bool isDead(){
		return dead;
	}
}
