/*
 * On start, picks a sprite folder from the system language: simplified Chinese uses Chinese, other
 * Chinese uses Taiwan, English uses English, and any other language uses Japanese. It then
 * replaces the Title and Description sprites of nine help entries with the ones loaded from that
 * folder.
 */
using UnityEngine;

public class Contents : MonoBehaviour {
	private const string ResourceBasePath = "Title/Sprite/Help/";
	private const int MaxContentId = 9;

	void Start () {
		string language;
		switch(Application.systemLanguage) {
		case SystemLanguage.Chinese:
			if(Lang.IsSimplifiedChinese()) {
				language = SystemLanguage.Chinese.ToString();
			}
			else {
				language = "Taiwan";
			}
			break;
		case SystemLanguage.English:
			language = Application.systemLanguage.ToString();
			break;
		default:
			language = SystemLanguage.Japanese.ToString();
			break;
		}
		
		ReplaceSprites(language, "Title");
		ReplaceSprites(language, "Description");
	}
	
	private void ReplaceSprites(string language, string type) {
		Sprite[] sprites = Resources.LoadAll<Sprite>(ResourceBasePath + language + "/" + type);
		for(int i=1; i<=MaxContentId; i++) {
			// Child i holds entry i, and sprites are matched by load order, so child 1 takes the
			// first sprite loaded.
			UI2DSprite sprite = transform.Find(i + "/" + type).GetComponent<UI2DSprite>();
			sprite.sprite2D = sprites[i-1];
			sprite.MakePixelPerfect();
		}
	}
}
