/*
 * Fills a campaign panel's labels from the global campaign info on Awake. It then sizes the panel
 * and moves it down by half its height, in two passes after layout has run: first an estimate from
 * line counts, then an exact size from the laid-out text heights.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CampaignView : MonoBehaviour
{
	public Image	mainPanel;
	public Text		title;
	public Text		text;
	public Text		date;
	public Button	btShareCampaign;
	
	public Text		deadline;
	public Text		dialougue;

	void Awake()
	{
		title.text = GlobalStatic.campaignInfo.title;
		text.text = GlobalStatic.campaignInfo.text;
		date.text = "応募期間 : " + GlobalStatic.campaignInfo.date;
		deadline.text = "締切 : " + GlobalStatic.campaignInfo.deadLine;
		dialougue.text = GlobalStatic.campaignInfo.dialogue;
	}
	

	
	IEnumerator Start()
	{
		// Waits a frame so each label's text generator has counted the lines of the strings set in
		// Awake.
		yield return new WaitForEndOfFrame();
		
		float panelHeight = 280;
		float lineAdding = 65;
		
		// Each label adds lines × (font size + line spacing + 65). For example, a 2-line title
		// with fontSize 30 and lineSpacing 1 adds 2 × 96 = 192.
		panelHeight += title.cachedTextGeneratorForLayout.lineCount * (title.fontSize + title.lineSpacing + lineAdding);
		panelHeight += text.cachedTextGeneratorForLayout.lineCount * (text.fontSize + text.lineSpacing + lineAdding);
		panelHeight += date.cachedTextGeneratorForLayout.lineCount * (date.fontSize + date.lineSpacing + lineAdding);
		panelHeight += deadline.cachedTextGeneratorForLayout.lineCount * (deadline.fontSize + deadline.lineSpacing + lineAdding);
		// The dialogue label gets no 65 padding per line.
		panelHeight += dialougue.cachedTextGeneratorForLayout.lineCount * (dialougue.fontSize + dialougue.lineSpacing);
		
		if (SceneHandler.Instance.CurrentScene != SceneType.MainMenu)
		{
			panelHeight += 250.0f;
		}

		panelHeight *= 2.0f;

		
		mainPanel.rectTransform.sizeDelta = new Vector2(500, panelHeight);
		mainPanel.rectTransform.localPosition = new Vector3(0, -panelHeight/2, 0);
		
		//start timing fix
		yield return new WaitForEndOfFrame();	
		// After three more frames the labels' rect heights are final. The panel is rebuilt from a
		// base of 280 plus those heights, replacing the estimate.
		yield return new WaitForEndOfFrame();	
		yield return new WaitForEndOfFrame();	
		
		panelHeight =  280.0f;
		panelHeight += title.rectTransform.sizeDelta.y;
		panelHeight += text.rectTransform.sizeDelta.y;
		panelHeight += date.rectTransform.sizeDelta.y;
		panelHeight += deadline.rectTransform.sizeDelta.y;
		panelHeight += dialougue.rectTransform.sizeDelta.y;
		
		if (SceneHandler.Instance.CurrentScene != SceneType.MainMenu)
		{
			panelHeight += 80.0f;
		}
		
		mainPanel.rectTransform.sizeDelta = new Vector2(500, panelHeight);
		mainPanel.rectTransform.localPosition = new Vector3(0, -panelHeight/2, 0);

	}

	void OnEnable()
	{
		btShareCampaign.onClick.AddListener(OnShareBtClick);
	}
	
	void OnDisable()
	{
		btShareCampaign.onClick.RemoveListener(OnShareBtClick);
	}
	
	void OnShareBtClick()
	{
		// Random.Range excludes its upper bound, so the number is always 8 digits, 10000000 to
		// 99999999.
		string tw = "ねこの迷路ゲームにハマってる！ギフト券もらえると嬉しいな ["+ Random.Range(10000000, 100000000).ToString() +"] #激ムズ！にゃんぷー迷路 "+"http://game.example/";
		UnitySocialSharing.Instance.OnClickShare(UnitySocialSharing.SocialType.Twitter, tw);
	}
}
