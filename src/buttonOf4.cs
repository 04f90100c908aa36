/*
 * The claim buttons of the bar (Listenbutton.openButton): win, kong, peng, ting, chi and pass.
 */
public enum buttonOf4
{
    huButton,
    gangButton,
    pengButton,
    tingButton,
    chiButton,
    passButton,
}
