/*
 * Shows a star rating by turning on the first entries of m_Stars and hiding the rest.
 */
using UnityEngine;

public class CharStarController : MonoBehaviour
{
    public GameObject[] m_Stars;
    public void SetStar(int star)
    {
        for (int i = 0; i < m_Stars.Length; i++)
        {
            // With star 3, indices 0 to 2 show and the rest hide; a star of zero or less hides all
            // of them.
            if (i + 1 <= star)
            {
                m_Stars[i].SetActive(true);
            }
            else
            {

                m_Stars[i].SetActive(false);
            }
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
