using UnityEngine;
using UnityEngine.UI;
public class CoinNum : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        this.gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("coins").ToString();
    }
}
