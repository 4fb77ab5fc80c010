// Hands the Sapera token to the SyncTool frame (SyncToolPage): posted as { type: 'token', token } to the
// frame's origin when it loads and whenever it asks with { type: 'token-request' }.
const links = new WeakMap();

export function connect(frame, origin, token) {
    disconnect(frame);
    const send = () => frame.contentWindow?.postMessage({ type: 'token', token }, origin);
    const asked = e => {
        if (e.origin === origin && e.source === frame.contentWindow && e.data?.type === 'token-request') send();
    };
    frame.addEventListener('load', send);
    addEventListener('message', asked);
    links.set(frame, () => {
        frame.removeEventListener('load', send);
        removeEventListener('message', asked);
    });
    send();
}

export function disconnect(frame) {
    links.get(frame)?.();
    links.delete(frame);
}
