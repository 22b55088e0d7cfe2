using UnityEngine;

public class QuitGameScript : MonoBehaviour {

	public GameObject quitText;
	private bool isQuitMenu;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Escape opens the prompt, Y quits and N closes it; any other key leaves it open.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			isQuitMenu = true;
			quitText.SetActive(true);
		}
		if (isQuitMenu)
		{
			if (Input.GetKeyDown(KeyCode.Y))
			{
				Application.Quit();
			}else if (Input.GetKeyDown(KeyCode.N))
			{
				isQuitMenu = false;
				quitText.SetActive(false);
			}
		}
	}
}
