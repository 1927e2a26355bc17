/*
 * Shows a placing trophy that rides above one player: Start labels it with trophyPos, colours it
 * from the Trophy_outside_ and Trophy_inside_ materials for that place and attaches it to the
 * object Player{stickToPlayer}. Update then spins it one degree per frame and keeps it 2.5 units
 * above that player.
 */
using System;

using UnityEngine;

[Serializable()]
public class TrophyScript : MonoBehaviour
{
    public int trophyPos = 1; //1 = first etc
    public int stickToPlayer; //player that shall get the trophy

    Transform player;
    Vector3 posOffset;
    TextMesh textFront;
    TextMesh textBack;

    public void Start()
    {
        posOffset = new Vector3(0, 2.5f, 0);

        //Sets the text and colour
        textFront = (TextMesh)transform.Find("trophyTextFront").GetComponent(typeof(TextMesh));
        textBack = (TextMesh)transform.Find("trophyTextBack").GetComponent(typeof(TextMesh));
        textFront.text = textBack.text = trophyPos.ToString();
        renderer.materials[0].color = ((Material)Resources.Load("Materials/Trophy_outside_" + trophyPos, typeof(Material))).color;
        renderer.materials[1].color = textFront.color = textBack.color = ((Material)Resources.Load("Materials/Trophy_inside_" + trophyPos, typeof(Material))).color;

        player = GameObject.Find("Player" + stickToPlayer).transform;
        transform.position = player.position + posOffset;
    }

    public void Update()
    {
        //Just for the spin-effect
        Vector3 angles = this.transform.localEulerAngles;
        angles.y = this.transform.localEulerAngles.y + 1;
        this.transform.localEulerAngles = angles;

        //Sets the position and size of the trophy
        transform.position = player.position + posOffset;
        // The size uses integer division, so trophyPos 1, 2, 3 and 4 give factors of 3, 3, 2 and 2
        // times the player's scale.
        transform.localScale = player.localScale * (2 + (4 - trophyPos) / 2);
    }
}
