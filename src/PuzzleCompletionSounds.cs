/*
 * Picks a completion voice clip for the current language and passes it to the voice manager along
 * with a wait value.
 */
using UnityEngine;

public class PuzzleCompletionSounds : MonoBehaviour {
	//sound arrays with sounds in different languages
	public AudioClip[] puzzleCompleteFirstTime;
	public AudioClip[] puzzleCompleteNotFirstTime;
	public AudioClip[] AllpuzzlesCompleted;

	void Start(){
	}
	
	//PlayLocallized sound waits for a star but this delay can be overwritten just by changing the Parameter
	public void PlayLocalizedSound(bool firstTime, float waitForStar = 3.0f){
		AudioClip[] arr = null;
		if(firstTime){
			arr = puzzleCompleteFirstTime;
		}else{
			arr = puzzleCompleteNotFirstTime;
		}
		
		// Each array holds two clips per language in blocks: English and other languages use 0-1,
		// Spanish 2-3, French 4-5, Portuguese 6-7; shorter arrays play nothing.
		if(arr.Length < 8){
			return;
		}
		
		switch(SaveManager.Instance.CurrentLanguageCode)
		{
			case SystemLanguage.English:
			case SystemLanguage.Unknown:
			default:
				// Integer Random.Range excludes its upper bound, so this draws 0 or 1; Spanish,
				// for example, draws 2 or 3.
				int inx = Random.Range(0, 2);
			VOManager.Instance.PlayWaitingVOSFX(arr[inx%2], waitForStar);
				break;
			case SystemLanguage.Spanish:		
				int inx1 = Random.Range(2, 4);
				VOManager.Instance.PlayWaitingVOSFX(arr[inx1%arr.Length], waitForStar);
				break;
			case SystemLanguage.French:
				int inx2 = Random.Range(4, 6);
				VOManager.Instance.PlayWaitingVOSFX(arr[inx2%arr.Length], waitForStar);
				break;
			case SystemLanguage.Portuguese:
				int inx3 = Random.Range(6, 8);
				VOManager.Instance.PlayWaitingVOSFX(arr[inx3%arr.Length], waitForStar);
				break;
		}
	}
	
	
	public void PlayLocalizedPuzzleComplete(float waitForStar = 3.0f){
		switch(SaveManager.Instance.CurrentLanguageCode)
		{
			case SystemLanguage.English:
			case SystemLanguage.Unknown:
			default:
				// One clip per language: index 0 for English or fallback, 1 Spanish, 2 French, 3
				// Portuguese.
				VOManager.Instance.PlayWaitingVOSFX(AllpuzzlesCompleted[0], waitForStar);
				break;
			case SystemLanguage.Spanish:		
				VOManager.Instance.PlayWaitingVOSFX(AllpuzzlesCompleted[1], waitForStar);
				break;
			case SystemLanguage.French:
				VOManager.Instance.PlayWaitingVOSFX(AllpuzzlesCompleted[2], waitForStar);
				break;
			case SystemLanguage.Portuguese:
				VOManager.Instance.PlayWaitingVOSFX(AllpuzzlesCompleted[3], waitForStar);
				break;
		}
	}
}
