// Dictation through the browser's speech recognition (SpeechButton). Each result reports the whole text
// heard since start: OnSpeech(text); then OnSpeechEnd, or OnSpeechError(code).
const Recognition = globalThis.SpeechRecognition ?? globalThis.webkitSpeechRecognition;
let current = null;

export function isSupported() {
    return !!Recognition;
}

/** Starts listening; returns null, or why it could not start. */
export function start(ref, language) {
    if (!Recognition) return 'not-supported';
    current?.abort();
    const recognition = new Recognition();
    recognition.lang = language;
    recognition.continuous = true;
    recognition.interimResults = true;
    recognition.onresult = e => ref.invokeMethodAsync('OnSpeech', [...e.results].map(it => it[0].transcript).join('')).catch(() => { });
    recognition.onerror = e => ref.invokeMethodAsync('OnSpeechError', e.error).catch(() => { });
    recognition.onend = () => {
        if (current === recognition) current = null;
        ref.invokeMethodAsync('OnSpeechEnd').catch(() => { });
    };
    try {
        recognition.start();
    } catch (e) {
        return String(e?.message ?? e);
    }
    current = recognition;
    return null;
}

export function stop() {
    current?.stop();
}
