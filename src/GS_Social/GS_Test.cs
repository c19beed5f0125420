/*
 * Drives a test panel of buttons against GS_SocialManager.Instance. At start only the authenticate
 * button is usable. Update polls Authenticated each frame until it turns true, then disables that
 * button, enables the rest and stops polling.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GS_Social{
	public class GS_Test : MonoBehaviour {
		//0 - Auth, 1 - Score, 2 - Ach, 3 - DispAch, 4 - DispLeader, 5 - Reset
		public Button[] btns;
		/// <summary>
		/// Set once authentication is seen, so that Update skips the check on every later frame.
		/// </summary>
		bool done = false;
		// Use this for initialization
		void Start () {
			btns[0].interactable = true;
			for (int i = 1; i < btns.Length; i++){
				btns[i].interactable = false;
			}
		}
		
		// Update is called once per frame
		void Update () {
			if (done){
				return;
			}
            if (GS_SocialManager.Instance.Authenticated){
				EnableButton();
			}
		}

		void EnableButton()
        {
            btns[0].interactable = false;
            for (int i = 1; i < btns.Length; i++){
                btns[i].interactable = true;
            }
			done = true;
        }
		
		public void Authenticate(){
			GS_SocialManager.Instance.Authenticate();
		}

		public void PostScoreToLeaderboard(bool first){
			// Posts a random score from 2000 to 4999, because Unity's integer Random.Range
			// excludes its upper bound.
			GS_SocialManager.Instance.PostToLeaderboard(Random.Range(2000,5000), first ? "LEADERBOARD_ID_1" : "LEADERBOARD_ID_2");
		}

		public void UnlockAchievement(bool first){
			GS_SocialManager.Instance.UnlockAchievement(first ? "ACHIEVEMENT_ID_1" : "ACHIEVEMENT_ID_2",100d);
		}

		public void ShowAchLeader(bool ach){
			if (ach){
				GS_SocialManager.Instance.ShowAchievementsUI();
			}
			else{
				GS_SocialManager.Instance.ShowLeaderboardUI();
			}
		}

		public void ResetAch(){
			GS_SocialManager.Instance.ResetAchievements();
		}
	}
}
