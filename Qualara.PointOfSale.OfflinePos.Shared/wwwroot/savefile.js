// Saves a text file the user names (OutgoingPaymentDialog): "saved", "downloaded" (no save dialog in this
// browser; the file went to the downloads) or "cancelled".
export async function saveAs(fileName, content) {
    const blob = new Blob([content], { type: 'text/plain' });
    if (globalThis.showSaveFilePicker) {
        try {
            const handle = await showSaveFilePicker({ suggestedName: fileName });
            const writer = await handle.createWritable();
            await writer.write(blob);
            await writer.close();
            return 'saved';
        } catch (e) {
            if (e?.name === 'AbortError') return 'cancelled';
            throw e;
        }
    }
    const link = document.createElement('a');
    link.href = URL.createObjectURL(blob);
    link.download = fileName;
    document.body.append(link);
    link.click();
    link.remove();
    setTimeout(() => URL.revokeObjectURL(link.href), 10000);
    return 'downloaded';
}
