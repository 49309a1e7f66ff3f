/*
 * Spawns NumberOfNPC objects at the origin, each showing a yellow "@" at font size 96, for
 * comparing text components. SpawnType 0 uses TextMeshPro. Any other value uses the legacy
 * TextMesh with TheFont.
 */
using UnityEngine;
using UnityEngine.Rendering;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC = 12;

        public Font TheFont;

        void Awake()
        {
        }


        // Start is called before the first frame update
        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Every object is placed at the same point, so all the copies overlap.
                if (SpawnType == 0) //TextMeshPro
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro text = go.AddComponent<TextMeshPro>();
                    text.alignment = TextAlignmentOptions.Center;
                    text.fontSize = 96;
                    text.text = "@";
                    text.color = new Color32(255, 255, 0, 255);
                }
                else //TextMesh
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh text = go.AddComponent<TextMesh>();
                    // The renderer is given the font's own material so it draws from that font's
                    // glyph texture. TheFont must be assigned for this branch.
                    text.GetComponent<Renderer>().sharedMaterial = TheFont.material;

                    text.font = TheFont;
                    text.anchor = TextAnchor.MiddleCenter;
                    text.fontSize = 96;
                    text.color = new Color32(255, 255, 0, 255);
                    text.text = "@";
                }
            }
        }
    }
}
