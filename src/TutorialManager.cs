/*
 * Runs the tutorial as a chain of steps, each hiding the previous step's objects and showing its
 * own. StartGame launches a timed coroutine that selects weapon 0 and walks through steps 1 to 3.
 * From there UI callbacks move it on: ActiveStep4 while step 3 shows, EnableAutoFire to step 5,
 * three ActiveStep6 calls to step 6, SwitchWeapon to step 7 and ZoomBtnClick to EndTutorial. The
 * pressed, switched and zoomed flags make each delayed step get scheduled just once, and
 * EndTutorial hands off to UIController.CompleteGame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class TutorialManager : MonoBehaviour
{
    public GameObject step1Objs;
    public GameObject[] step2Objs;
    public GameObject[] step3Objs;
    public GameObject[] step4Objs;
    public GameObject[] step5Objs;
    public GameObject[] step6Objs;
    public GameObject[] step7Objs;
    public Text messageTxt;
    public AudioSource audioSource;
    public AudioClip audio1;
    public AudioClip audio2;
    public AudioClip audio3;


    bool pressed;
    int killCount,id;
    bool switched;
    bool zoomed;
    public void StartGame()
    {
        if(AdsManager.Instance)
        AdsManager.Instance.ShowBanner();
        
        // Stops any earlier tutorial coroutine, and any PlayAudio still running, so a second call
        // restarts the sequence instead of running two at once.
        StopAllCoroutines();
        StartCoroutine(StartTutorial());
    }
    public IEnumerator StartTutorial()
    {

        yield return new WaitForSeconds(0.5f);
        //weapon select
        StartCoroutine(FindObjectOfType<weaponselector>().selectWeapon(0));
        

        yield return new WaitForSeconds(2f);

        //Step 1
        step1Objs.SetActive(true);
        yield return new WaitForSeconds(6f);
        step1Objs.SetActive(false);


       
        //Step 2
        foreach (GameObject objs in step2Objs)
        {
            objs.SetActive(true);
            
        }
        // Auto fire stays off through steps 2 and 3, and ActiveStep4 switches it back on.
        FindObjectOfType<raycastfire>().autoFire = false;
        yield return new WaitForSeconds(6f);
        step2Objs[0].GetComponent<Tween_Scale>().enabled = false;
        foreach (GameObject objs in step2Objs)
        {
            objs.SetActive(false);
        }
       
        
        //Step 3
        foreach (GameObject objs in step3Objs)
        {
            objs.SetActive(true);
        }
      
        
    }
    public void ActiveStep4()
    {
        
         // Only acts while step 3 is on screen, so calls at any other time are ignored.
         if (step3Objs[0].activeInHierarchy)
            {
            foreach (GameObject objs in step3Objs)
            {
                objs.SetActive(false);
            }
            foreach (GameObject objs in step4Objs)
            {
                objs.SetActive(true);

            }
            step4Objs[1].GetComponent<Image>().enabled = true;
            FindObjectOfType<raycastfire>().autoFire = true;
            // Also toggles UIController's own auto-fire state and button colour.
            FindObjectOfType<UIController>().Autofire();
            StartCoroutine(PlayAudio(audio1, "welldone"));
        }
       
    }

    public void EnableAutoFire()
    {
        // Only the first press stops the button's pulse, disables the button and schedules step 5
        // three seconds later.
        if (!pressed)
        {
            step4Objs[1].GetComponent<Tween_Scale>().enabled = false;
            step4Objs[1].gameObject.transform.localScale = new Vector3(1, 1, 1);
            step4Objs[1].GetComponent<Button>().enabled = false;
            Invoke("ActiveStep5",3);
            pressed = true;
        }

    }
    public void ActiveStep5()
    {

            foreach (GameObject objs in step4Objs)
            {
                objs.SetActive(false);
            }
            foreach (GameObject objs in step5Objs)
            {
                objs.SetActive(true);
            }
    }

    public void ActiveStep6()
    {
        // Counts every call. Step 6 opens on the third call or any later one, and only if step 5
        // is showing.
        killCount++;
        if (step5Objs[0].activeInHierarchy && killCount >= 3)
        {
            foreach (GameObject objs in step5Objs)
            {
                objs.SetActive(false);
            }
            foreach (GameObject objs in step6Objs)
            {
                objs.SetActive(true);
            }
            step6Objs[2].GetComponent<Button>().enabled = true;
            StartCoroutine(PlayAudio(audio2, "good shooting"));
        }
    }
    public void SwitchWeapon()
    {
        // Alternates between weapons 0 and 1 on each press.
        if(id == 0)
        {
            id = 1;
        }
        else
        {
            id = 0;
        }
       
        StartCoroutine(FindObjectOfType<weaponselector>().selectWeapon(id));
        step6Objs[1].GetComponent<Tween_Scale>().enabled = false;
        // Only the first switch schedules step 7, five seconds later. Later presses just swap
        // weapons.
        if (!switched)
        Invoke("ActiveStep7",5);
        switched = true;
    }

    public void ActiveStep7()
    {
        foreach (GameObject objs in step6Objs)
        {
            objs.SetActive(false);
        }
        foreach (GameObject objs in step7Objs)
        {
            objs.SetActive(true);
        }
    }

    public void ZoomBtnClick()
    {
        step7Objs[1].GetComponent<Tween_Scale>().enabled = false;
        // Only the first zoom press schedules EndTutorial, three seconds later.
        if(!zoomed)
        Invoke("EndTutorial", 3);
        zoomed = true;
    }
    public void EndTutorial()
    {
        audioSource.PlayOneShot(audio3);
        StartCoroutine(UIController.Instance.CompleteGame());
        // Stores PehliDafa as 1 when the tutorial ends.
        PlayerPrefs.SetInt("PehliDafa",1);
    }

    /// <summary>
    /// Waits one second, plays the clip, then shows txt in messageTxt for two seconds before hiding
    /// it.
    /// </summary>
    IEnumerator PlayAudio(AudioClip clip, string txt)
    {
        
        yield return new WaitForSeconds(1);
        
        audioSource.PlayOneShot(clip);
        messageTxt.gameObject.SetActive(true);
        messageTxt.text = txt;
        yield return new WaitForSeconds(2);
        messageTxt.gameObject.SetActive(false);
        
    }
    
}
