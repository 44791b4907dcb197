using UnityEngine;

public class Music : MonoBehaviour
{
    public AudioSource myAudioSource; // AudioSource 컴포넌트를 참조하는 변수
    public AudioClip myClip; // 불러올 오디오 클립

    public int count=0;
        
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The clip plays on the first five collisions only, and count is never reset here.
        if(count<5)
        {
            myAudioSource.PlayOneShot(myClip);
            count++;
        }
    }

}
