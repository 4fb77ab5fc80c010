// Keyboard of the draft-entry sheet (DraftEntriesEditor). Rows are the tbody rows of the table, the last one
// the new line ("new"); another row names its line by data-key (the line's key, "N" format). Cells are the
// row's fields, named by data-cell. Enter and Tab move to the next field, ↑ and ↓ to the row above or below;
// leaving the new line's last field, Enter there or ↓ reports LineDone. A press on an attach control
// (label for="ledger-file-input" or [data-attach]) first tells AttachTo(key) which line gets the file.

const fieldsOf = row => [...row.querySelectorAll('input, select, textarea')]
    .filter(it => !it.disabled && it.type !== 'hidden' && it.type !== 'file' && it.getClientRects().length > 0);
const rowsOf = table => [...table.tBodies].flatMap(it => [...it.rows]);
const keyOf = (table, row) => row === rowsOf(table).at(-1) ? 'new' : row.dataset.key ?? '';

function focus(field) {
    field?.focus();
    field?.select?.();
}

export function attach(table, ref) {
    const done = () => ref.invokeMethodAsync('LineDone').catch(() => { });
    table.addEventListener('keydown', e => {
        const row = e.target.closest('tbody tr');
        if (!row || e.altKey || e.ctrlKey || e.metaKey || e.defaultPrevented) return;
        const rows = rowsOf(table), fields = fieldsOf(row), at = fields.indexOf(e.target);
        const isNew = row === rows.at(-1), isLast = at === fields.length - 1;
        if ((e.key === 'Enter' || e.key === 'Tab' && !e.shiftKey) && at >= 0) {
            if (isNew && isLast) {
                e.preventDefault();
                e.target.dispatchEvent(new Event('change', { bubbles: true }));
                done();
            } else if (e.key === 'Enter' && !isLast) {
                e.preventDefault();
                focus(fields[at + 1]);
            }
        } else if (e.key === 'ArrowDown' || e.key === 'ArrowUp') {
            if (e.key === 'ArrowDown' && isNew) {
                e.preventDefault();
                e.target.dispatchEvent(new Event('change', { bubbles: true }));
                done();
                return;
            }
            const other = rows[rows.indexOf(row) + (e.key === 'ArrowDown' ? 1 : -1)];
            if (!other) return;
            e.preventDefault();
            const cell = e.target.dataset.cell;
            focus((cell && other.querySelector(`[data-cell="${cell}"]`)) || fieldsOf(other)[0]);
        }
    });
    table.addEventListener('pointerdown', e => {
        const control = e.target.closest('label[for="ledger-file-input"], [data-attach]');
        const row = control?.closest('tbody tr');
        if (row) ref.invokeMethodAsync('AttachTo', keyOf(table, row)).catch(() => { });
    });
}

export function focusLine(table, key, cell) {
    const rows = rowsOf(table);
    const row = key === 'new' ? rows.at(-1) : rows.find(it => it.dataset.key === key);
    if (row) focus(row.querySelector(`[data-cell="${cell}"]`) ?? fieldsOf(row)[0]);
}
