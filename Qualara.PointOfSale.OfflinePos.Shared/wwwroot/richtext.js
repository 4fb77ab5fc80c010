// The edit area of HtmlEditor: a contenteditable element. Edits are reported as Changed(html) ("" when
// empty); a pasted image is sent as JPEG, ImagePasted(fileName, base64).

export function init(area, html, editable, ref) {
    area.innerHTML = html;
    setEditable(area, editable);
    let timer = null;
    const send = () => {
        clearTimeout(timer);
        timer = null;
        const empty = !area.textContent.trim() && !area.querySelector('img');
        ref.invokeMethodAsync('Changed', empty ? '' : area.innerHTML).catch(() => { });
    };
    area.addEventListener('input', () => { clearTimeout(timer); timer = setTimeout(send, 400); });
    area.addEventListener('blur', () => { if (timer) send(); });
    area.addEventListener('paste', e => {
        const images = [...(e.clipboardData?.files ?? [])].filter(it => it.type.startsWith('image/'));
        if (!images.length) return;
        e.preventDefault();
        for (const image of images) {
            jpeg(image).then(base64 => ref.invokeMethodAsync('ImagePasted', image.name || 'billede.jpg', base64)).catch(() => { });
        }
    });
}

async function jpeg(file) {
    const bitmap = await createImageBitmap(file);
    const canvas = document.createElement('canvas');
    canvas.width = bitmap.width;
    canvas.height = bitmap.height;
    const context = canvas.getContext('2d');
    context.fillStyle = '#fff';
    context.fillRect(0, 0, canvas.width, canvas.height);
    context.drawImage(bitmap, 0, 0);
    return canvas.toDataURL('image/jpeg', 0.85).split(',')[1];
}

export function setHtml(area, html) {
    area.innerHTML = html;
}

export function setEditable(area, editable) {
    area.contentEditable = editable ? 'true' : 'false';
}

/** A formatting command by its execCommand name: bold, italic, insertUnorderedList, … */
export function command(area, name) {
    area.focus();
    document.execCommand(name);
    area.dispatchEvent(new Event('input'));
}
