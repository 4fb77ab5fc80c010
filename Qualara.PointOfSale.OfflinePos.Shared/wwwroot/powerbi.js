// Power BI reports (PowerBiWidget), through the powerbi-client library (npm powerbi-client, its
// dist/powerbi.min.js loaded by the host page as the global `powerbi`). Without it embed throws, and the
// widget says Power BI could not be fetched.

function service() {
    if (!globalThis.powerbi) throw new Error('powerbi-client is not loaded');
    return globalThis.powerbi;
}

export function embed(container, reportId, embedUrl, token, pageId) {
    service().embed(container, {
        type: 'report',
        id: reportId,
        embedUrl,
        accessToken: token,
        tokenType: 1, // models.TokenType.Embed
        pageName: pageId ?? undefined,
        settings: { panes: { filters: { visible: false } } },
    });
}

export function setToken(container, token) {
    return service().get(container).setAccessToken(token);
}

export function reset(container) {
    globalThis.powerbi?.reset(container);
}
