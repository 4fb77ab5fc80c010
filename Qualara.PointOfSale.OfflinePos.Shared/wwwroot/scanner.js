// Keyboard, scanner and touch behaviour of the register and the mobile pages.
// listen(ref) reports barcodes (a fast burst of keys ending in Enter, typed outside a field) to the newest
// listener's OnScanned, and the register's hotkeys and function keys to OnHotkey / OnFunctionKey.
// On import the page also gets: data-hotkey / data-hotkey-opens (the key clicks or focuses the element),
// data-discard-scope (asks before discarding edits), data-autofocus, data-hits-scope / data-hit (arrow keys
// through search hits), data-opens / data-new-tab / data-task (open in a new work tab).

const listeners = [];
let discardTexts = ['Kassér ændringerne?', 'Kassér', 'Fortsæt med at rette'];
let newTab = null;
let burst = '', lastKey = 0;
const edited = new Set();
const overlays = '.pos-overlay, .picker-overlay';

const call = (ref, method, ...args) => ref?.invokeMethodAsync(method, ...args).catch(() => { });
const isField = el => !!el && (el.isContentEditable || /^(INPUT|TEXTAREA|SELECT)$/.test(el.tagName));
const visible = el => el.getClientRects().length > 0;

function comboOf(e) {
    if (['Control', 'Alt', 'Shift', 'Meta', 'AltGraph'].includes(e.key)) return null;
    const altGr = e.getModifierState?.('AltGraph');
    const key = /^Key[A-Z]$/.test(e.code) ? e.code.slice(3)
        : /^Digit\d$/.test(e.code) ? e.code.slice(5)
        : e.key.length === 1 ? e.key.toUpperCase() : e.key;
    const shift = e.shiftKey && (e.key.length > 1 || /^(Key|Digit)/.test(e.code));
    return [(e.ctrlKey || e.metaKey) && !altGr && 'Ctrl', e.altKey && !altGr && 'Alt', shift && 'Shift', key].filter(Boolean).join('+');
}

const keysOf = el => (el.dataset.hotkey ?? el.dataset.hotkeyOpens ?? '').toUpperCase().split(' ');

function hotkeyTarget(combo) {
    const open = [...document.querySelectorAll(overlays)].filter(visible).pop();
    const all = [...(open ?? document).querySelectorAll('[data-hotkey], [data-hotkey-opens]')]
        .filter(el => !el.disabled && keysOf(el).includes(combo.toUpperCase()) && visible(el));
    return all.pop();
}

function onKeyDown(e) {
    if (e.defaultPrevented) return;
    const now = performance.now();
    if (!isField(e.target) && e.key.length === 1 && !e.ctrlKey && !e.altKey && !e.metaKey) {
        burst = now - lastKey > 80 ? e.key : burst + e.key;
        lastKey = now;
        return;
    }
    if (e.key === 'Enter' && !isField(e.target) && burst.length >= 3 && now - lastKey < 80 && listeners.length) {
        e.preventDefault();
        e.stopPropagation();
        call(listeners[listeners.length - 1].ref, 'OnScanned', burst);
        burst = '';
        return;
    }
    burst = '';
    if (hits(e)) return;
    const combo = comboOf(e);
    if (!combo || combo === 'Enter' && (isField(e.target) || e.target.tagName === 'BUTTON')) return;
    const el = hotkeyTarget(combo);
    if (el) {
        e.preventDefault();
        e.stopPropagation();
        if (isField(el)) { el.focus(); el.select?.(); } else el.click();
        return;
    }
    let handled = false;
    for (const l of listeners) {
        if (l.functionKeys.has(combo)) { call(l.ref, 'OnFunctionKey', combo); handled = true; }
        const hotkey = l.hotkeys.get(combo.toUpperCase());
        if (hotkey) { call(l.ref, 'OnHotkey', hotkey); handled = true; }
    }
    if (handled) e.preventDefault();
}

// ------------------------------------------------------------ search hits (data-hits-scope)

function hits(e) {
    const scope = e.target.closest?.('[data-hits-scope]');
    if (!scope || (e.key !== 'ArrowDown' && e.key !== 'ArrowUp')) return false;
    const list = [...scope.querySelectorAll('[data-hit]')].filter(visible);
    const at = list.indexOf(e.target.closest('[data-hit]'));
    const next = e.key === 'ArrowDown' ? list[at + 1] : at > 0 ? list[at - 1] : at === 0 ? scope.querySelector('input') : null;
    if (!next) return false;
    e.preventDefault();
    next.focus();
    return true;
}

function focusLater(selector, tries = 20) {
    setTimeout(() => {
        const el = document.querySelector(selector);
        if (el && visible(el)) { el.focus(); el.select?.(); } else if (tries > 0) focusLater(selector, tries - 1);
    }, 100);
}

// ------------------------------------------------------------ discarding edits (data-discard-scope)

function ask(question, yes, no) {
    return new Promise(done => {
        const overlay = document.createElement('div');
        overlay.className = 'pos-overlay';
        overlay.innerHTML = '<div class="pos-dialog"><p></p><div class="pos-actions"><button class="pos-secondary" data-hotkey="Escape"></button><button class="pos-primary pos-danger"></button></div></div>';
        const [keep, discard] = overlay.querySelectorAll('button');
        overlay.querySelector('p').textContent = question;
        keep.textContent = no;
        discard.textContent = yes;
        const close = answer => { overlay.remove(); done(answer); };
        keep.onclick = () => close(false);
        discard.onclick = () => close(true);
        document.body.append(overlay);
        keep.focus();
    });
}

function onClick(e) {
    const el = e.target.closest?.('[data-discard-scope]');
    if (el && !el.discardAllowed) {
        const scope = el.closest(el.dataset.discardScope) ?? document.querySelector(el.dataset.discardScope);
        const dirty = [...edited].filter(f => f.isConnected && scope?.contains(f) && !f.closest('[data-no-dirty]'));
        if (dirty.length) {
            e.preventDefault();
            e.stopImmediatePropagation();
            ask(...discardTexts).then(yes => {
                if (!yes) return;
                dirty.forEach(f => edited.delete(f));
                el.discardAllowed = true;
                el.click();
                el.discardAllowed = false;
            });
            return;
        }
    }
    if (e.target.closest?.('.pos-primary')) edited.clear();
    const hit = e.target.closest?.('[data-hit], [data-clears-search]');
    const scope = hit?.closest('[data-hits-scope]');
    if (scope) {
        const input = scope.querySelector('input');
        if (input && (hit.matches('[data-clears-search]') || scope.matches('[data-hit-clears]'))) input.value = '';
        if (hit.matches('[data-hit]') && scope.dataset.hitNext) focusLater(scope.dataset.hitNext);
    }
    if ((e.ctrlKey || e.metaKey) && e.target.closest?.('[data-opens]')) call(newTab?.ref, 'OpenNextInNewTab');
}

// ------------------------------------------------------------ open in a new work tab

function openInNewTab(el) {
    const card = el.closest('[data-task]');
    if (card) {
        const order = card.dataset.order;
        call(newTab?.ref, 'OpenCalendarItemInNewTab', order ? Number(order) : null, Number(card.dataset.task));
    } else if (el.closest('[data-opens]')) {
        call(newTab?.ref, 'OpenNextInNewTab');
        el.closest('[data-opens]').click();
    } else {
        call(newTab?.ref, 'OpenShownInNewTab');
    }
}

function onAuxClick(e) {
    if (e.button === 1 && newTab && e.target.closest?.('[data-opens], [data-task]')) {
        e.preventDefault();
        openInNewTab(e.target);
    }
}

function onContextMenu(e) {
    const target = e.target.closest?.('[data-opens], [data-task], [data-new-tab]');
    if (e.defaultPrevented || !newTab || !target) return;
    e.preventDefault();
    const menu = document.createElement('div');
    menu.className = 'pos-dialog pos-context-menu';
    menu.style.cssText = `position: fixed; left: ${e.clientX}px; top: ${e.clientY}px; z-index: 1000`;
    const item = (text, run) => {
        const button = document.createElement('button');
        button.className = 'pos-secondary';
        button.textContent = text;
        button.onclick = () => { menu.remove(); run(); };
        menu.append(button);
    };
    if (target.matches('[data-opens]')) item(newTab.openText, () => target.click());
    item(newTab.newTabText, () => openInNewTab(target));
    document.body.append(menu);
    const away = ev => { if (!menu.contains(ev.target)) { menu.remove(); document.removeEventListener('pointerdown', away, true); } };
    document.addEventListener('pointerdown', away, true);
}

// ------------------------------------------------------------ data-autofocus

function autofocus(nodes) {
    if (isTouch()) return;
    for (const node of nodes) {
        if (node.nodeType !== 1) continue;
        const el = node.matches('[data-autofocus]') ? node : node.querySelector('[data-autofocus]');
        if (el && visible(el)) { el.focus(); return; }
    }
}

addEventListener('keydown', onKeyDown, true);
addEventListener('click', onClick, true);
addEventListener('auxclick', onAuxClick);
addEventListener('contextmenu', onContextMenu);
addEventListener('input', e => edited.add(e.target), true);
new MutationObserver(records => autofocus(records.flatMap(r => [...r.addedNodes])))
    .observe(document.body, { childList: true, subtree: true });

// ------------------------------------------------------------ called from .NET

export function listen(ref) {
    const listener = {
        ref,
        functionKeys: new Set(),
        hotkeys: new Map(),
        setFunctionKeys(keys) { listener.functionKeys = new Set(keys); },
        setHotkeys(combos) { listener.hotkeys = new Map(combos.map(it => [it.toUpperCase(), it])); },
        setDiscardTexts(question, yes, no) { discardTexts = [question, yes, no]; },
        dispose() {
            const at = listeners.indexOf(listener);
            if (at >= 0) listeners.splice(at, 1);
            if (newTab?.ref === ref) newTab = null;
        },
    };
    listeners.push(listener);
    return listener;
}

export function isTouch() {
    return matchMedia('(pointer: coarse)').matches;
}

/** Keeps a swipe from the screen's edge from paging the browser back or forward. */
export function listenEdgeSwipe() {
    document.documentElement.style.overscrollBehaviorX = 'none';
    document.body.style.overscrollBehaviorX = 'none';
}

export function setTheme(theme) {
    document.documentElement.dataset.theme = theme || 'light';
}

export function watchWide(ref, query) {
    const media = matchMedia(query);
    media.addEventListener('change', e => call(ref, 'OnWideChanged', e.matches));
    return media.matches;
}

export function listenOpenInNewTab(ref, openText, newTabText) {
    newTab = { ref, openText, newTabText };
}

let audio;
export function beep(volume) {
    if (!(volume > 0)) return;
    audio ??= new AudioContext();
    const tone = audio.createOscillator(), gain = audio.createGain();
    tone.frequency.value = 1760;
    gain.gain.value = Math.min(volume, 100) / 100 * 0.3;
    tone.connect(gain).connect(audio.destination);
    tone.start();
    tone.stop(audio.currentTime + 0.08);
}

export function closeOnPressOutside(el, ref, method) {
    const press = e => {
        if (el.isConnected && (el.contains(e.target) || e.target.closest?.('[data-keeps-open]'))) return;
        document.removeEventListener('pointerdown', press, true);
        if (el.isConnected) call(ref, method);
    };
    document.addEventListener('pointerdown', press, true);
}

export function filterMenu(nav, text) {
    const words = text.toLowerCase().split(/\s+/).filter(Boolean);
    nav.classList.toggle('pos-menu-filtering', words.length > 0);
    for (const section of nav.querySelectorAll('.pos-menu-sec')) {
        const group = section.querySelector('.pos-menu-label')?.textContent ?? '';
        let any = false;
        for (const row of section.querySelectorAll('.pos-menu-row, .pos-menu-sub')) {
            const shown = words.every(w => (row.textContent + ' ' + group).toLowerCase().includes(w));
            row.hidden = !shown;
            any ||= shown;
        }
        section.hidden = words.length > 0 && !any;
    }
}

export function openFirstMenuMatch(nav) {
    [...nav.querySelectorAll('.pos-menu-item')].find(it => !it.disabled && visible(it))?.click();
}
