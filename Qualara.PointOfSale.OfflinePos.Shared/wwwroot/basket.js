// Keeps the active line of the basket (BasketLines) in view.
export function scrollToActive(lines) {
    lines?.querySelector('.pos-line-active')?.scrollIntoView({ block: 'nearest' });
}
