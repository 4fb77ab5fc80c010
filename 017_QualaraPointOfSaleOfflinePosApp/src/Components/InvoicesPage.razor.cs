using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Orders;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Invoices (die RegulierungsTabelle als Seite): Liste mit vollen Filtern (URL),
/// Detail-Panel, Buchen/Verbuchung aufheben (Buchhaltungsexport), Bestätigungsmail.
/// </summary>
public partial class InvoicesPage : ComponentBase
{
	private InvoiceGrid? _list;

	// Schnellkorb: die angehakten Rechnungen für die Sammelaktionen.
	private IReadOnlyList<int> _bulkBooking = [];

	/// <summary>
	/// This list is separate from _bulkBooking, so the same invoice id may appear in both, and
	/// nothing in these declarations prevents it.
	/// </summary>
	private IReadOnlyList<int> _bulkRebooking = [];

	private bool _isAdministrator;
	/// <summary>
	/// This is kept apart from _isAdministrator, so a false there can mean either not yet asked or
	/// asked and denied.
	/// </summary>
	private bool _administratorAsked;
	/// <summary>
	/// This is a nullable reference, so the absence of a selected row is represented by null.
	/// </summary>
	private InvoiceListItem? _open;
	private InvoiceListItem? _settleFor;

	private string? _error;
	private string? _message;

	/// <summary>Bericht der letzten Sammelaktion.</summary>
	private string? _preview;

	private bool _busy;
	private bool _confirmBook;
	/// <summary>
	/// This stays null until a booking check has produced a result.
	/// </summary>
	private InvoiceBookingCheck? _bookCheck;
	private bool _markServiced;
	private bool _exportBooked;
	private int _bookOperator;
	private bool _confirmRebook;

	// EAN-Anforderung: welche Zeile bearbeitet wird, vorher und in Bearbeitung.
	private string? _eanRequisition;
	private EanRequisites? _eanBefore;
	private EanRequisites? _eanEdit;
	private bool _confirmPaymentLink;
	private bool _confirmCollect;
	private bool _collectAfterBooking;

	// Das Buchungsdatum.
	private DateOnly? _bookDate;
	/// <summary>
	/// This stays null until a booking date state has been set.
	/// </summary>
	private InvoiceDateState? _bookDateState;
	private InvoiceEmail? _email;
	private string? _emailError;
	private bool _confirmDiscard;
	private bool _moreOpen;           // „Mehr ▾“ geöffnet
	private int? _auditLogFor;        // welche Zeile gerade ihr Änderungsprotokoll zeigt
	private bool _confirmCredit;       // Storno: erst die Nachfrage, dann der Dialog
	/// <summary>
	/// The null! initializer only silences the nullable warning, so this field holds null until
	/// something assigns it, and reading it before then yields null.
	/// </summary>
	private CreditNoteOptions _creditOptions = null!;
	private bool _creditOriginalAppendix;
	private DateTimeOffset? _creditDate;
	private bool _confirmCreditAndNew; // Übernehmen & neu: wirklich verwerfen und etwas Neues bestellen?
	private bool _pickNewCustomer;     // …mit dem Auswahldialog für die neue Person

	/// <summary>
	/// Null means no detail is loaded, as opposed to an empty one.
	/// </summary>
	private InvoiceDetail? _detail;
	private int? _appendicesOf;  // welche Rechnung gerade ihre Anhänge zeigt

	// Zeile bearbeiten (in Entwurfs-Rechnungen).
	private InvoiceLine? _editLine;
	private string? _linePublicNote;
	private string? _lineInternalNote;
	private int? _lineActionCodeId;
	private OrderInstanceOption? _lineMachine;  // getauschte Maschine
	private OrderInstanceOption? _machineConfirm; // die Nachfrage nach dem Wechsel
	private int? _lineLocationId;

	private IReadOnlyList<Sales.SaleDiscountChoice> _discountChoices = [];
	private bool _fixedPicking;
	private string? _fixedTotal; // eigener Festpreis (zum Abgleich)

	private bool _fixedAsOneLine;
	private string? _fixedText; // der von Hand geschriebene Freitext (zur Wiederherstellung)

	private bool _pickLineProduct;

	private InvoiceHeader? _editHeader;
	private IReadOnlyList<InvoicePaymentTerm> _paymentTerms = [];
	private IReadOnlyList<InvoiceCurrency> _currencies = [];
	private string? _editError;

	// Rechnungsempfänger wechseln.
	private bool _pickInvoiceCustomer;

	// Übernommene Auswahl für einen neuen Empfänger (Kunden-Zeile + Fakturierungsadresse).
	private CustomerListItem? _newInvoiceCustomer;
	/// <summary>
	/// An int defaults to zero, so zero is what this holds before any address is taken over.
	/// </summary>
	private int _newCustomerAddressId;

	// Rechnung an Dritte weiterleiten (Überschrift „Zur Bezahlung an").
	private bool _pickOtherPayer;

	// Versand (Mails/SMS) + Zahlungslinks + EAN-Anforderungen + die
	// gewünschten Zusendungen des Zahlers (Abos) — pro Rechnung.
	private (IReadOnlyList<SentMailRow> Mails, IReadOnlyList<SmsRow> Sms)? _sent;
	/// <summary>
	/// These per-invoice lists start empty rather than null, so they can be enumerated before the
	/// first load without a null check.
	/// </summary>
	private IReadOnlyList<PaymentLinkRow> _paymentLinks = [];
	private IReadOnlyList<EanRequisitionRow> _eanRequisitions = [];
	private IReadOnlyList<string> _subscriptions = [];
	private CustomerTab _customerTab = CustomerTab.Master;
	private IReadOnlyList<CustomerEntry> _customerEntries = [];
	private IReadOnlyList<StockMovement> _customerStock = [];
	private bool _full;                         // alle Details zeigen
	private IReadOnlyList<SalesOrderListItem> _relatedOrders = [];   // Aufträge zur Rechnung
	private IReadOnlyList<InvoiceListItem> _creditNotes = [];        // Gutschriften zur Rechnung
	/// <summary>
	/// This also starts at zero until something assigns it.
	/// </summary>
	private int _reportId;
}
