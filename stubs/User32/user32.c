/* Stand-in for Windows' user32.dll under mono: SendMessageA as part 025's tree view calls it
   (TVM_SETITEM / TVM_GETITEM with TVIF_PARAM on a tree item). Mono has no user32; it loads this
   library (libuser32.so) for DllImport("user32"). The item's lParam is kept per window and item
   handle; every other message is not handled and returns 0, as Windows does for messages a
   window ignores. */
#include <stdint.h>
#include <stdlib.h>

#define TV_FIRST 0x1100
#define TVM_GETITEMA (TV_FIRST + 12)
#define TVM_SETITEMA (TV_FIRST + 13)
#define TVIF_PARAM 0x0004

typedef struct {
    int32_t mask;
    intptr_t hItem;
    uint32_t state;
    uint32_t stateMask;
    intptr_t pszText;
    int32_t cchTextMax;
    int32_t iImage;
    int32_t iSelectedImage;
    int32_t cChildren;
    intptr_t lParam;
} TVITEMA;

typedef struct item_param {
    intptr_t hwnd, hitem, lparam;
    struct item_param *next;
} item_param;

static item_param *params;

static item_param *find(intptr_t hwnd, intptr_t hitem, int add)
{
    item_param *p;
    for (p = params; p; p = p->next)
        if (p->hwnd == hwnd && p->hitem == hitem)
            return p;
    if (!add || !(p = calloc(1, sizeof *p)))
        return NULL;
    p->hwnd = hwnd;
    p->hitem = hitem;
    p->next = params;
    params = p;
    return p;
}

intptr_t SendMessageA(intptr_t hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
    TVITEMA *item = (TVITEMA *)lparam;
    item_param *p;
    (void)wparam;
    if (!item || !(item->mask & TVIF_PARAM))
        return 0;
    switch (msg) {
    case TVM_SETITEMA:
        if (!(p = find(hwnd, item->hItem, 1)))
            return 0;
        p->lparam = item->lParam;
        return 1;
    case TVM_GETITEMA:
        if (!(p = find(hwnd, item->hItem, 0)))
            return 0;
        item->lParam = p->lparam;
        return 1;
    }
    return 0;
}
