/*
 * Plays queued camera clips on the legacy Animation component for three cutscenes. When a given
 * clip starts playing, Update fires one callback into Cutscene2, Cutscene3 or Cutscene4. Each
 * Starte method replaces what is playing with its first clip, queues the rest to follow in order,
 * and clears unaktiv so that Update begins watching.
 */
using UnityEngine;

public class TurnierCamAni : MonoBehaviour
{
    public Cutscene2 cut2;
    public Cutscene3 cut3;
    public Cutscene4 cut4;
    /// <summary>
    /// unaktiv gates Update. Each fall flag lets its callback fire at most once for this
    /// component's lifetime, since none is ever set back to true.
    /// </summary>
    bool unaktiv = true, fall1 = true, fall2 = true, fall3 = true, 
        fall4 = true, fall5 = true, fall6 = true, fall7 = true, fall8 = true, fall9 = true;
    Animation ani;

    void Start()
    {
    }

    private void Awake()
    {
        
        // Fetched in Awake, which runs before any Start, so Starte calls made from other
        // components' Start methods find it set.
        ani = GetComponent<Animation>();
    }

    public void Starte2()
    {
        // PlayNow starts cam1 at once; CompleteOthers makes each later clip wait until the ones
        // before it finish.
        ani.PlayQueued("cam1", QueueMode.PlayNow);
        ani.PlayQueued("cam2", QueueMode.CompleteOthers);
        ani.PlayQueued("cam3", QueueMode.CompleteOthers);
        ani.PlayQueued("cam4", QueueMode.CompleteOthers);
        ani.PlayQueued("cam5", QueueMode.CompleteOthers);
        ani.PlayQueued("cam6", QueueMode.CompleteOthers);
        ani.PlayQueued("cam7", QueueMode.CompleteOthers);
        ani.PlayQueued("cam8", QueueMode.CompleteOthers);
        ani.PlayQueued("cam9", QueueMode.CompleteOthers);
        ani.PlayQueued("cam10", QueueMode.CompleteOthers);
        ani.PlayQueued("cam11", QueueMode.CompleteOthers);
        unaktiv = false;
    }

    public void Starte3()
    {
        ani.PlayQueued("cam10", QueueMode.PlayNow);
        ani.PlayQueued("cam12", QueueMode.CompleteOthers);
        unaktiv = false;
    }

    public void Starte4()
    {
        ani.PlayQueued("cam13", QueueMode.PlayNow);
        ani.PlayQueued("cam14", QueueMode.CompleteOthers);
        unaktiv = false;
    }

    void Update()
    {
        if (unaktiv)
        {
            return;
        }
        // At most one callback fires per frame: the first matching clip in this order.
        if (ani.IsPlaying("cam5") && fall1)
        {
            fall1 = false;
            cut2.KingStartTalk();

        }
        else if (ani.IsPlaying("cam6") && fall2)
        {
            fall2 = false;
            cut2.Talk2();
        }
        else if (ani.IsPlaying("cam7") && fall3)
        {
            fall3 = false;
            cut2.Talk3();
        }
        else if (ani.IsPlaying("cam8") && fall4)
        {
            fall4 = false;
            cut2.Talk4();
        }
        else if (ani.IsPlaying("cam9") && fall5)
        {
            fall5 = false;
            cut2.Talk5();
        }
        else if (ani.IsPlaying("cam10") && fall6)
        {
            fall6 = false;
            cut2.Talk6();
        }
        else if (ani.IsPlaying("cam11") && fall7)
        {
            fall7 = false;
            cut2.WeibTeil();
            // The last clip of each sequence sets unaktiv again, stopping the checks until the
            // next Starte call.
            unaktiv = true;
        }
        else if (ani.IsPlaying("cam12") && fall8)
        {
            fall8 = false;
            cut3.RitterSpawn();
            unaktiv = true;
        }
        else if (ani.IsPlaying("cam14") && fall9)
        {
            fall9 = false;
            cut4.SkeletSpawn();
            unaktiv = true;
        }
    }
}
