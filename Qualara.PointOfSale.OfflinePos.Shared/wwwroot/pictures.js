// Image bytes held on the device as blob: URLs (PictureLinks); a new link for an id frees the old one.
const links = new Map();

export function link(id, bytes, mediaType) {
    const old = links.get(id);
    if (old) URL.revokeObjectURL(old);
    const url = URL.createObjectURL(new Blob([bytes], { type: mediaType }));
    links.set(id, url);
    return url;
}
