using UnityEngine;
using UnityEngine.UI;

public class MyDelegate : MonoBehaviour
{
    public delegate void MyYse();
    public delegate void MyNo();
    public MyYse Yes;
    public MyYse No;
    private void OnEnable()
    {
        UIData._Instance.ShowAd();
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void YesBtn()
    {
        if (Yes != null)
        {
            Yes();
        }
        this.gameObject.SetActive(false);
    }
    public void NoBtn()
    {
        if (No != null)
        {
            No();
        }
        this.gameObject.SetActive(false);

    }
}
