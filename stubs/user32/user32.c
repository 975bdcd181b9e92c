/* Stand-in for the two Windows user32 calls that UIManager.OnMinimizeButtonClick makes, so
   they run under Mono: there is no window to minimise, so ShowWindow reports it on stdout. */
#include <stdio.h>

void *GetActiveWindow(void)
{
    return (void *)1;
}

int ShowWindow(void *window, int command)
{
    printf("user32: ShowWindow(%p, %d)%s\n", window, command, command == 2 ? " minimise" : "");
    fflush(stdout);
    return 1;
}
