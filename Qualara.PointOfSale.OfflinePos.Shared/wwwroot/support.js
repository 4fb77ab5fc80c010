// Screen sharing with support (SupportBar): once a second the page is sent to Frame(width, height, pointerX,
// pointerY, scroll, html) - html is empty when nothing changed. styles() gives the page's style sheets.
let self = null, timer = null, busy = false, lastHtml = '', pointer = [null, null];
const move = e => { pointer = [e.clientX, e.clientY]; };

async function frame() {
    if (!self || busy) return;
    busy = true;
    try {
        const html = document.body.outerHTML;
        const data = new TextEncoder().encode(html === lastHtml ? '' : html);
        lastHtml = html;
        await self.invokeMethodAsync('Frame', innerWidth, innerHeight, pointer[0], pointer[1], `${scrollX},${scrollY}`,
            DotNet.createJSStreamReference(data));
    } catch {
        // The component is gone or the connection dropped; the next frame tries again.
    } finally {
        busy = false;
    }
}

export function start(ref) {
    stop();
    self = ref;
    lastHtml = '';
    addEventListener('pointermove', move, true);
    timer = setInterval(frame, 1000);
    frame();
}

export function stop() {
    clearInterval(timer);
    timer = null;
    self = null;
    removeEventListener('pointermove', move, true);
}

export function styles() {
    let css = '';
    for (const sheet of document.styleSheets) {
        try {
            for (const rule of sheet.cssRules) css += rule.cssText + '\n';
        } catch {
            // A sheet from another origin cannot be read.
        }
    }
    return new TextEncoder().encode(css);
}
