// Column widths of DataGrid: dragging a column's handle (.grid-resize[data-key]) sets its width, a double
// click fits it to its widest cell; the result goes to ColumnResized(key, width).
// (Imported from DataGrid.razor.cs; a *.razor.js name in wwwroot is refused by the Razor SDK, BLAZOR106.)

const MIN = 40, MAX = 800;

function setWidth(th, width) {
    th.style.width = th.style.minWidth = th.style.maxWidth = `${width}px`;
}

export function attach(ref, table, name) {
    let drag = null;
    const report = (key, width) => ref.invokeMethodAsync('ColumnResized', key, Math.round(width)).catch(() => { });
    const down = e => {
        const handle = e.target.closest('.grid-resize');
        if (!handle || e.button !== 0) return;
        const th = handle.closest('th');
        drag = { key: handle.dataset.key, th, x: e.clientX, width: th.offsetWidth };
        handle.setPointerCapture(e.pointerId);
        e.preventDefault();
    };
    const move = e => {
        if (drag) setWidth(drag.th, Math.min(MAX, Math.max(MIN, drag.width + e.clientX - drag.x)));
    };
    const up = () => {
        if (!drag) return;
        const { key, th } = drag;
        drag = null;
        report(key, th.offsetWidth);
    };
    const fit = e => {
        const handle = e.target.closest('.grid-resize');
        if (!handle) return;
        const index = handle.closest('th').cellIndex;
        let width = MIN;
        for (const row of table.rows) {
            const cell = row.cells[index];
            if (cell && cell.colSpan === 1) width = Math.max(width, cell.scrollWidth + 2);
        }
        report(handle.dataset.key, Math.min(MAX, width));
    };
    table.addEventListener('pointerdown', down);
    table.addEventListener('pointermove', move);
    table.addEventListener('pointerup', up);
    table.addEventListener('pointercancel', up);
    table.addEventListener('dblclick', fit);
    return {
        dispose() {
            table.removeEventListener('pointerdown', down);
            table.removeEventListener('pointermove', move);
            table.removeEventListener('pointerup', up);
            table.removeEventListener('pointercancel', up);
            table.removeEventListener('dblclick', fit);
        },
    };
}
