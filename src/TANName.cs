/*
 * The claim popups shown over a seat (texiao_control.tan): self-drawn win, win, peng and kong.
 */
public enum TANName
{
    zimo,
    hu,
    peng,
    gang,
}
