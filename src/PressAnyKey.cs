/*
 * Waits for any key, then activates the buttonContainer panel found under the same parent at Start
 * and hides this prompt object.
 */
using UnityEngine;

public class PressAnyKey : MonoBehaviour {

	/// <summary>
	/// Set once in ShowButton so the panel is shown only a single time.
	/// </summary>
	bool isAnyKeyDown; //用于标志是否有任意键被按下
	GameObject buttonContainer;//按键面板
	// Use this for initialization
	void Start () 
	{
		buttonContainer = transform.parent.Find("buttonContainer").gameObject;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//如果没有任意键按下，而且输入检测到有任意键按下
		if(!isAnyKeyDown && Input.anyKey)
			ShowButton();
	}

	void ShowButton() 
	{
		//激活按键面板
		buttonContainer.SetActive(true);

		//把当前的文字面板设为不活动
		this.gameObject.SetActive(false);

		//更改标志变量，表示有任意键按下
		isAnyKeyDown = true;
	}
}
