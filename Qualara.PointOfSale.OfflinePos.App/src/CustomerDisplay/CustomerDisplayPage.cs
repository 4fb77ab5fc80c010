/*
 * Builds the customer display's HTML page and reads the logotype it shows. Page() fills the
 * markup's placeholders with the customer language, title and translated texts each time it is
 * called. In the browser, the script opens an event stream on /events and redraws one of three
 * screens (idle, sale, thanks) from each JSON state; a "reload" state reloads the page, which
 * fetches a freshly filled copy. The sale screen's side panel lets the customer identify
 * themselves by posting to /self/ actions, and it is rebuilt only when its step changes. Logo is
 * read once per instance from an embedded resource.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.CustomerDisplay;

/// <summary>The customer display's page: an idle screen, then the forwarded sale – each line, the balance, change given – and
/// back to idle. It listens to the local API's event stream, so a change reaches the screen the moment it happens.</summary>
public sealed class CustomerDisplayPage
{
	/// <summary>The page's markup, with placeholders for its language, title and texts.</summary>
	public const string Html = """
<!doctype html>
<html lang="da">
<head>
<meta charset="utf-8">
<meta name="viewport" content="width=device-width, initial-scale=1">
<title>/*TITLE*/</title>
<style>
	:root { --blue: #009fe3; --slate: #2f4858; --line: #e3eaf0; }
	* { box-sizing: border-box; }
	html, body { margin: 0; height: 100%; font-family: system-ui, -apple-system, "Segoe UI", Roboto, sans-serif; color: var(--slate); background: #fff; }
	.screen { position: fixed; inset: 0; display: none; }
	.screen.on { display: flex; }
	#idle { align-items: center; justify-content: center; flex-direction: column; gap: 24px; background: radial-gradient(circle at 50% 35%, #fff 0%, #f1f6fa 55%, #e2ecf3 100%); }
	#idle img { width: min(420px, 70vw); }
	#idle .store { font-size: 1.4rem; letter-spacing: 4px; text-transform: uppercase; opacity: .7; }
	#idleFrame { position: fixed; inset: 0; width: 100%; height: 100%; border: 0; display: none; background: #fff; }
	#sale { flex-direction: row; }
	header { display: flex; align-items: center; justify-content: space-between; padding: 18px 28px; border-bottom: 1px solid var(--line); }
	header img { height: 44px; }
	header .store { font-size: 1.1rem; opacity: .7; }
	#lines { flex: 1; overflow-y: auto; padding: 10px 28px; }
	.line { display: grid; grid-template-columns: 1fr auto; gap: 4px 16px; padding: 14px 0; border-bottom: 1px solid var(--line); font-size: 1.35rem; animation: in .25s ease-out; }
	.line .note { grid-column: 1; font-size: 1rem; color: var(--blue); }
	.line .amount { font-variant-numeric: tabular-nums; font-weight: 600; }
	.line.return { color: #b0413e; }
	footer { padding: 18px 28px 26px; background: var(--slate); color: #fff; }
	.row { display: flex; justify-content: space-between; font-size: 1.2rem; margin: 4px 0; opacity: .9; }
	.total { display: flex; justify-content: space-between; align-items: baseline; font-size: 2.6rem; font-weight: 700; margin-top: 8px; }
	#thanks { align-items: center; justify-content: center; flex-direction: column; gap: 18px; background: var(--slate); color: #fff; text-align: center; }
	#thanks h1 { font-size: 3.2rem; margin: 0; }
	#thanks .change { font-size: 2rem; color: #7fd3f7; }
	.points { color: #7fd3f7; }
	#thanks .points { font-size: 1.4rem; }
	#sale .main { flex: 1; display: flex; flex-direction: column; min-width: 0; }
	#self { width: min(460px, 46vw); display: none; flex-direction: column; justify-content: center; gap: 14px; padding: 28px; background: #f1f6fa; border-left: 1px solid var(--line); text-align: center; }
	#self.on { display: flex; }
	#self h2 { margin: 0; font-size: 1.8rem; }
	#self p { margin: 0; font-size: 1.1rem; opacity: .8; }
	#self .phone { font-size: 2.2rem; letter-spacing: 3px; min-height: 2.8rem; font-variant-numeric: tabular-nums; border-bottom: 2px solid var(--blue); }
	#self .keys { display: grid; grid-template-columns: repeat(3, 1fr); gap: 10px; }
	#self button { font: inherit; font-size: 1.6rem; padding: 16px 0; border: 1px solid var(--line); border-radius: 12px; background: #fff; color: var(--slate); }
	#self button.ok { background: var(--blue); color: #fff; border-color: var(--blue); }
	#self button.link { border: 0; background: none; font-size: 1.05rem; text-decoration: underline; padding: 6px; opacity: .7; }
	#self input[type=text], #self input[type=email] { font: inherit; font-size: 1.3rem; padding: 12px; border: 1px solid #c9d6e0; border-radius: 10px; width: 100%; }
	#self label { display: flex; gap: 12px; align-items: center; text-align: left; font-size: 1.1rem; }
	#self input[type=checkbox] { width: 28px; height: 28px; flex: none; }
	#self .hello { font-size: 2.6rem; font-weight: 700; color: var(--blue); }
	#self svg { width: min(300px, 38vw); height: auto; align-self: center; background: #fff; padding: 10px; border-radius: 12px; }
	#self .error { color: #b0413e; min-height: 1.3rem; }
	@keyframes in { from { opacity: 0; transform: translateY(-6px); } to { opacity: 1; transform: none; } }
</style>
</head>
<body>
<div id="idle" class="screen on"><img src="/logo.svg" alt="Misavia"><div class="store" id="idleStore"></div></div>
<iframe id="idleFrame" title="Butikken"></iframe>
<div id="sale" class="screen">
	<div class="main">
		<header><img src="/logo.svg" alt="Misavia"><div class="store" id="saleStore"></div></header>
		<div id="lines"></div>
		<footer>
			<div class="row" id="discountRow"><span data-t>Rabat</span><span id="discount"></span></div>
			<div class="row" id="paidRow"><span data-t>Betalt</span><span id="paid"></span></div>
			<div class="row points" id="pointsRow"><span data-t>Dine point</span><span id="points"></span></div>
			<div class="total"><span data-t>I alt</span><span id="total"></span></div>
		</footer>
	</div>
	<aside id="self"></aside>
</div>
<div id="thanks" class="screen"><h1 data-t>Tak for handlen</h1><div id="thanksTotal"></div><div class="change" id="change"></div><div class="points" id="thanksPoints"></div></div>
<script>
	// The customers' texts in their language (the register's setting), filled in when the page is served.
	const texts = /*TEXTS*/{};
	const tr = s => texts[s] || s;
	document.querySelectorAll("[data-t]").forEach(e => e.textContent = tr(e.textContent));
	const pts = v => v.toLocaleString("da-DK");
	const kr = v => v.toLocaleString("da-DK", { minimumFractionDigits: 2, maximumFractionDigits: 2 }) + " kr.";
	const show = id => { for (const s of document.querySelectorAll(".screen")) s.classList.toggle("on", s.id === id); };
	const frame = document.getElementById("idleFrame");
	let idleUrl = null;
	function render(state) {
		if (state.mode === "reload") { location.reload(); return; }
		document.getElementById("idleStore").textContent = state.storeName;
		document.getElementById("saleStore").textContent = state.storeName;
		const idle = state.mode === "idle";
		if (idle && state.idleUrl && state.idleUrl !== idleUrl) { idleUrl = state.idleUrl; frame.src = idleUrl; }
		frame.style.display = idle && state.idleUrl ? "block" : "none";
		if (state.mode !== "sale") renderSelf(null);
		if (idle) { show("idle"); return; }
		if (state.mode === "thanks") {
			document.getElementById("thanksTotal").textContent = tr("I alt") + " " + kr(state.total);
			document.getElementById("change").textContent = state.change > 0 ? tr("Retur") + " " + kr(state.change) : "";
			document.getElementById("thanksPoints").textContent = state.points && state.points.earned > 0 ? "+" + pts(state.points.earned) + " " + tr("point på dette køb") : ""; // Danish: a page text's key, translated by tr()
			show("thanks");
			return;
		}
		const lines = document.getElementById("lines");
		lines.innerHTML = "";
		for (const line of state.lines) {
			const row = document.createElement("div");
			row.className = "line" + (line.isReturn ? " return" : "");
			const name = document.createElement("span");
			name.textContent = (line.quantity !== 1 ? line.quantity.toLocaleString("da-DK") + " × " : "") + line.name;
			const amount = document.createElement("span");
			amount.className = "amount";
			amount.textContent = kr(line.amount);
			row.append(name, amount);
			if (line.note) { const note = document.createElement("span"); note.className = "note"; note.textContent = line.note; row.append(note); }
			lines.append(row);
		}
		lines.scrollTop = lines.scrollHeight;
		document.getElementById("discount").textContent = kr(-state.discount);
		document.getElementById("discountRow").style.display = state.discount > 0 ? "flex" : "none";
		document.getElementById("paid").textContent = kr(state.paid);
		document.getElementById("paidRow").style.display = state.paid !== 0 ? "flex" : "none";
		document.getElementById("total").textContent = kr(state.total);
		document.getElementById("points").textContent = state.points ? pts(state.points.balance) + (state.points.earned > 0 ? " + " + pts(state.points.earned) : "") : "";
		document.getElementById("pointsRow").style.display = state.points ? "flex" : "none";
		renderSelf(state.selfService);
		show("sale");
	}
	// The customer identifying themselves: rebuilt only when the step changes, so typing is not wiped by the next event.
	const self = document.getElementById("self");
	let selfStep = null;
	const post = (action, body) => fetch("/self/" + action, { method: "POST", headers: { "Content-Type": "application/json" }, body: JSON.stringify(body || {}) })
		.then(r => r.json()).catch(() => ({ outcome: "error" }));
	const el = (tag, props, ...children) => { const e = Object.assign(document.createElement(tag), props || {}); e.append(...children); return e; };
	function renderSelf(view) {
		const step = view ? view.step + (view.firstName || "") : null;
		self.classList.toggle("on", !!view);
		if (step === selfStep) return;
		selfStep = step;
		self.innerHTML = "";
		if (!view) return;
		if (view.step === "found") {
			self.append(el("div", { className: "hello", textContent: tr("Hej {0}!").replace("{0}", view.firstName) }), el("p", { textContent: tr("Du er nu på købet.") })); // Danish: page texts' keys, translated by tr()
		} else if (view.step === "qr") {
			const code = el("div");
			code.innerHTML = view.qrSvg;
			self.append(el("h2", { textContent: tr("Få point på dit køb") }), code.firstElementChild || code, // Danish: a page text's key, translated by tr()
				el("p", { textContent: view.hasClub ? tr("Scan koden med din telefon – find dig selv eller bliv medlem af kundeklubben.") : tr("Scan koden med din telefon for at sætte dig på købet.") })); // Danish: page texts' keys, translated by tr()
		} else if (view.step === "signup") {
			const name = el("input", { type: "text", placeholder: tr("Navn"), autocomplete: "name" });
			const email = el("input", { type: "email", placeholder: tr("E-mail (valgfri)"), autocomplete: "email" });
			const club = el("input", { type: "checkbox" });
			const consent = el("input", { type: "checkbox" });
			const error = el("div", { className: "error" });
			const create = el("button", { className: "ok", textContent: tr("Opret mig") });
			create.onclick = async () => {
				if (!name.value.trim()) { error.textContent = tr("Skriv dit navn"); return; }
				const answer = await post("signup", { name: name.value, phone: view.phone, email: email.value, joinsClub: club.checked, isConsentReceived: consent.checked });
				if (answer.outcome !== "created") error.textContent = tr("Det lykkedes ikke – spørg ved kassen"); // Danish: a page text's key, translated by tr()
			};
			const back = el("button", { className: "link", textContent: tr("Tilbage") });
			back.onclick = () => post("back");
			self.append(el("h2", { textContent: tr("Velkommen!") }), el("p", { textContent: tr("Vi kender ikke {0}. Opret dig på et øjeblik:").replace("{0}", view.phone) }), name, email); // Danish: page texts' keys, translated by tr()
			if (view.hasClub) self.append(el("label", {}, club, tr("Ja tak, jeg vil være med i kundeklubben"))); // Danish: a page text's key, translated by tr()
			self.append(el("label", {}, consent, tr("Ja tak til nyheder og tilbud")), error, create, back);
			name.focus();
		} else {
			let digits = "";
			const phone = el("div", { className: "phone" });
			const error = el("div", { className: "error" });
			const keys = el("div", { className: "keys" });
			const press = async key => {
				if (key === "⌫") digits = digits.slice(0, -1);
				else if (key === "OK") {
					if (digits.length < 8) { error.textContent = tr("Tast 8 cifre"); return; }
					const answer = await post("lookup", { phone: digits });
					if (answer.outcome === "closed") error.textContent = tr("Spørg ved kassen"); // Danish: a page text's key, translated by tr()
					return;
				} else if (digits.length < 12) digits += key;
				error.textContent = "";
				phone.textContent = digits.replace(/(\d{2})(?=\d)/g, "$1 ");
			};
			for (const key of ["1", "2", "3", "4", "5", "6", "7", "8", "9", "⌫", "0", "OK"]) {
				const button = el("button", { textContent: key, className: key === "OK" ? "ok" : "" });
				button.onclick = () => press(key);
				keys.append(button);
			}
			const skip = el("button", { className: "link", textContent: tr("Nej tak") });
			skip.onclick = () => post("skip");
			self.append(el("h2", { textContent: tr("Få point på dit køb") }), el("p", { textContent: view.hasClub ? tr("Tast dit telefonnummer – eller bliv medlem af kundeklubben") : tr("Tast dit telefonnummer") }), phone, error, keys, skip); // Danish: page texts' keys, translated by tr()
		}
	}
	function connect() {
		const events = new EventSource("/events");
		events.onmessage = e => render(JSON.parse(e.data));
		events.onerror = () => { events.close(); setTimeout(connect, 2000); };
	}
	connect();
	// Chrome on Android has no full-screen menu item: a page may ask for it only on a touch, so the first touch on the
	// display (and the next after it left full screen, e.g. on a reload) makes it full screen.
	document.addEventListener("pointerdown", () => {
		if (!document.fullscreenElement && document.documentElement.requestFullscreen)
			document.documentElement.requestFullscreen({ navigationUI: "hide" }).catch(() => {});
	});
</script>
</body>
</html>
""";

	public string Page() =>
		Html.Replace("<html lang=\"da\">", "<html lang=\"" + (Texts.Current?.CustomerLanguage ?? "da") + "\">", StringComparison.Ordinal)
			.Replace("/*TITLE*/", Texts.LC("Kundeskærm"), StringComparison.Ordinal)
			.Replace("/*TEXTS*/{}", JsonSerializer.Serialize(PageTexts.ToDictionary(it => it, Texts.LC), (JsonSerializerOptions?)null), StringComparison.Ordinal);

	/// <summary>The customers' texts available from the local API: the page's own plus the identification dialog's.</summary>
	private static readonly string[] PageTexts =
	{
		Texts.K("Rabat"), Texts.K("Betalt"), Texts.K("Dine point"), Texts.K("I alt"), Texts.K("Tak for handlen"),
		Texts.K("Retur"), Texts.K("point på dette køb"),
		Texts.K("Hej {0}!"), Texts.K("Du er nu på købet."), Texts.K("Få point på dit køb"),
		Texts.K("Scan koden med din telefon – find dig selv eller bliv medlem af kundeklubben."),
		Texts.K("Scan koden med din telefon for at sætte dig på købet."), Texts.K("Navn"), Texts.K("E-mail (valgfri)"),
		Texts.K("Opret mig"), Texts.K("Skriv dit navn"), Texts.K("Det lykkedes ikke – spørg ved kassen"), Texts.K("Tilbage"),
		Texts.K("Velkommen!"), Texts.K("Vi kender ikke {0}. Opret dig på et øjeblik:"), Texts.K("Ja tak, jeg vil være med i kundeklubben"),
		Texts.K("Ja tak til nyheder og tilbud"), Texts.K("Tast 8 cifre"), Texts.K("Spørg ved kassen"), Texts.K("Nej tak"),
		Texts.K("Tast dit telefonnummer – eller bliv medlem af kundeklubben"), Texts.K("Tast dit telefonnummer"),
	};

	/// <summary>The logotype shown on the page, read from the embedded SVG resource (an empty SVG when it is missing).</summary>
	public string Logo { get; } = ReadLogo();

	/// <summary>
	/// Runs once, from the Logo property's initializer, so each CustomerDisplayPage holds the
	/// logotype text it read when it was constructed. The lookup uses the exact manifest resource
	/// name, so the embedded file must be registered under "misavia-logo.svg" in this class's
	/// assembly.
	/// </summary>
	private static string ReadLogo()
	{
		using Stream? stream = typeof(CustomerDisplayPage).Assembly.GetManifestResourceStream("misavia-logo.svg");
		// GetManifestResourceStream returns null when no resource has that name, and this returns
		// an empty but valid SVG document instead. Callers therefore always get SVG markup and
		// never null.
		if (stream == null) return "<svg xmlns=\"http://www.w3.org/2000/svg\"/>";
		// The StreamReader uses UTF-8 unless the file starts with a byte order mark that names
		// another encoding. Both using declarations dispose of their objects when the method
		// returns, whichever way it returns.
		using var reader = new StreamReader(stream);
		// The whole resource is read into one string.
		return reader.ReadToEnd();
	}
}
