/*
 * Places this label group just below and left of the island's screen position every frame, and
 * takes the island's name. SetState shows either the title alone, or the condition and state
 * labels.
 */
using UnityEngine;

public class RoomInfo : MonoBehaviour {

    public UILabel title;
    public UILabel condition;
    public UILabel state;
    public Transform island;

    void Start()
    {
        name = island.name;
    }

    void Update()
    {
        Vector3 pos = UIHelper.WorldToUI(island.transform.position);
        pos.x -= 0.1f;
        pos.y -= 0.1f;
        transform.position = pos;
    }

    public void SetState(bool _state)
    {
        title.gameObject.SetActive(_state);
        condition.gameObject.SetActive(!_state);
        state.gameObject.SetActive(!_state);
    }

}
