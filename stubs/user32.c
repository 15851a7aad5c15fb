/* A plain stand-in for the Windows user32 input functions that Macro Studio's tested code calls,
   used by the tests only: built as libuser32.so, which Mono loads for "user32.dll".
   It keeps a cursor position and the one low-level keyboard hook; SendInput hands each keyboard
   INPUT to that hook as Windows does. */
#include <stdint.h>
#include <time.h>

typedef struct { int32_t x, y; } POINT;
typedef struct { int32_t dx, dy; uint32_t mouseData, dwFlags, time; uintptr_t dwExtraInfo; } MOUSEINPUT;
typedef struct { uint16_t wVk, wScan; uint32_t dwFlags, time; uintptr_t dwExtraInfo; } KEYBDINPUT;
typedef struct { uint32_t type; union { MOUSEINPUT mi; KEYBDINPUT ki; } u; } INPUT;
typedef struct { uint32_t vkCode, scanCode, flags, time; uintptr_t dwExtraInfo; } KBDLLHOOKSTRUCT;
typedef intptr_t (*HOOKPROC)(int32_t code, intptr_t wParam, intptr_t lParam);

static POINT cursor;
static HOOKPROC hook;

int32_t GetCursorPos(POINT *point) { *point = cursor; return 1; }

int32_t SetCursorPos(int32_t x, int32_t y) { cursor.x = x; cursor.y = y; return 1; }

void *SetWindowsHookExW(int32_t id, HOOKPROC proc, void *module, uint32_t thread)
{
    if (id != 13) return 0; /* WH_KEYBOARD_LL only */
    hook = proc;
    return &hook;
}

int32_t UnhookWindowsHookEx(void *handle)
{
    if (handle != &hook) return 0;
    hook = 0;
    return 1;
}

intptr_t CallNextHookEx(void *handle, int32_t code, intptr_t wParam, intptr_t lParam) { return 0; }

uint32_t SendInput(uint32_t count, INPUT *inputs, int32_t size)
{
    if (size != sizeof(INPUT)) return 0;
    for (uint32_t i = 0; i < count; i++) {
        KEYBDINPUT *ki = &inputs[i].u.ki;
        if (inputs[i].type != 1 || !hook) continue; /* INPUT_KEYBOARD */
        struct timespec now;
        clock_gettime(CLOCK_MONOTONIC, &now);
        int up = ki->dwFlags & 2; /* KEYEVENTF_KEYUP */
        /* LLKHF_EXTENDED from KEYEVENTF_EXTENDEDKEY, LLKHF_INJECTED, LLKHF_UP */
        KBDLLHOOKSTRUCT info = { ki->wVk, ki->wScan, (ki->dwFlags & 1) | 0x10 | (up ? 0x80 : 0),
            ki->time ? ki->time : (uint32_t)(now.tv_sec * 1000 + now.tv_nsec / 1000000), ki->dwExtraInfo };
        hook(0, up ? 0x101 : 0x100, (intptr_t)&info); /* WM_KEYUP : WM_KEYDOWN */
    }
    return count;
}
