/*
 * Plays random idle clips in a loop with an occasional action clip, and each choice schedules the
 * next one through Invoke. Stop cancels the pending call and PlayAgain restarts it.
 */
using UnityEngine;

class IdlePlayer : MonoBehaviour {

 
    public AnimationClip[] idle;
    public AnimationClip action;
    int clips = 0;


    void Start()
    {
        foreach (AnimationClip ac in idle){
            // Clips are registered as idle0, idle1 and so on, and clips ends as their count for
            // the random pick.
            animation.AddClip(ac, "idle" + clips);
            clips++;
        }
        if(action)
        animation.AddClip(action, "action");

        Invoke("Play", 1);
    }

    public void Stop()
    {
        CancelInvoke("Play");
    }

    public void PlayAgain()
    {
        Invoke("Play", 0);
    }

    void Play()
    {
        // Random.Range with ints gives 0 to 99, so about 79 in 100 picks are idle; with no action
        // clip, every pick is idle.
        if (Random.Range(0, 100) > 20 || !action)
        {
            string s = "idle" + Random.Range(0, clips);
            if (!animation.IsPlaying(s))
                animation.CrossFadeQueued(s, 0.3f, QueueMode.PlayNow);

            Invoke("Play", 1);
        }
        else if(action)
        {
            if(!animation.IsPlaying("action"))
            animation.CrossFadeQueued("action", 0.3f, QueueMode.PlayNow);

            Invoke("Play", action.length);
        }
    }

}
