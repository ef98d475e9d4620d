/*
 * NextCamera activates the next listed object and deactivates all the others, then shows the
 * active object's name in a UI text. OnEnable only shows the name at the current index and changes
 * no object's active state.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects; // The array with objects to switch between
    public Text text;
    private int m_CurrentActiveObject;


    private void OnEnable()
    {
        text.text = objects[m_CurrentActiveObject].name;
    }
	
	
    
    public void NextCamera()
    {
        // This wraps around, so with three objects, index 2 goes back to 0.
        int newObjectIndex = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == newObjectIndex);
        }

        m_CurrentActiveObject = newObjectIndex;
        text.text = objects[m_CurrentActiveObject].name;
    }
    
   
}
