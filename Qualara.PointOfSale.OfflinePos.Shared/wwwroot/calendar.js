// Touch and scroll helpers of the calendar (CalendarPage) and the time line of My day (MyDayScreen).

const call = (ref, method, ...args) => ref.invokeMethodAsync(method, ...args).catch(() => { });

/** A horizontal swipe over el steps the calendar: Swiped(1) forward (finger to the left), Swiped(-1) back. */
export function swipe(el, ref) {
    let start = null;
    el.addEventListener('touchstart', e => {
        start = e.touches.length === 1 ? { x: e.touches[0].clientX, y: e.touches[0].clientY, at: Date.now() } : null;
    }, { passive: true });
    el.addEventListener('touchend', e => {
        const from = start;
        start = null;
        if (!from || 'touchDragging' in el.dataset) return;
        const dx = e.changedTouches[0].clientX - from.x, dy = e.changedTouches[0].clientY - from.y;
        if (Math.abs(dx) > 80 && Math.abs(dx) > 2 * Math.abs(dy) && Date.now() - from.at < 800) call(ref, 'Swiped', dx < 0 ? 1 : -1);
    }, { passive: true });
}

/** A long press on a card ([data-task]) picks it up (TouchDrag); lifting the finger clicks what lies under it,
 *  which drops the card there, or cancels (CancelTouchDrag) outside el. */
export function touchDrag(el, ref) {
    let timer = null, card = null, from = null;
    const lifted = () => 'touchDragging' in el.dataset;
    el.addEventListener('touchstart', e => {
        card = e.touches.length === 1 ? e.target.closest('[data-task]') : null;
        if (!card || card.getAttribute('draggable') === 'false') return;
        from = { x: e.touches[0].clientX, y: e.touches[0].clientY };
        timer = setTimeout(() => {
            el.dataset.touchDragging = '';
            const person = card.dataset.person;
            call(ref, 'TouchDrag', Number(card.dataset.task), card.dataset.occurrence, person ? Number(person) : null);
            navigator.vibrate?.(30);
        }, 450);
    }, { passive: true });
    el.addEventListener('touchmove', e => {
        if (lifted()) e.preventDefault();
        else if (timer && Math.hypot(e.touches[0].clientX - from.x, e.touches[0].clientY - from.y) > 10) { clearTimeout(timer); timer = null; }
    }, { passive: false });
    const end = (e, cancelled) => {
        clearTimeout(timer);
        timer = null;
        if (!lifted()) return;
        delete el.dataset.touchDragging;
        e.preventDefault();
        const touch = e.changedTouches[0];
        const under = cancelled ? null : document.elementFromPoint(touch.clientX, touch.clientY);
        if (under && el.contains(under) && !card.contains(under)) under.click();
        else call(ref, 'CancelTouchDrag');
    };
    el.addEventListener('touchend', e => end(e, false), { passive: false });
    el.addEventListener('touchcancel', e => end(e, true), { passive: false });
}

export function scrollTo(el, top) {
    if (el) el.scrollTop = top;
}

/** Drawing over the time slots ([data-slot]) of el picks a span: TimelinePicked(first, last). */
export function timeline(el, ref) {
    let first = null, last = null;
    const slotAt = (x, y) => document.elementsFromPoint(x, y).find(it => it.matches('[data-slot]') && el.contains(it));
    const mark = () => {
        for (const slot of el.querySelectorAll('[data-slot]')) {
            const n = Number(slot.dataset.slot);
            slot.classList.toggle('tl-drawing', first !== null && n >= Math.min(first, last) && n <= Math.max(first, last));
        }
    };
    el.addEventListener('pointerdown', e => {
        const slot = slotAt(e.clientX, e.clientY);
        if (!slot || e.button !== 0) return;
        first = last = Number(slot.dataset.slot);
        el.setPointerCapture(e.pointerId);
        e.preventDefault();
        mark();
    });
    el.addEventListener('pointermove', e => {
        const slot = first === null ? null : slotAt(e.clientX, e.clientY);
        if (slot) { last = Number(slot.dataset.slot); mark(); }
    });
    el.addEventListener('pointerup', () => {
        if (first === null) return;
        const span = [Math.min(first, last), Math.max(first, last)];
        first = last = null;
        mark();
        call(ref, 'TimelinePicked', ...span);
    });
    el.addEventListener('pointercancel', () => { first = last = null; mark(); });
}
