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
	private InvoiceListItem? _settleFor;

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
	/// <summary>
	/// The null! initializer only silences the nullable warning, so this field holds null until
	/// something assigns it, and reading it before then yields null.
	/// </summary>
	private CreditNoteOptions _creditOptions = null!;
	private bool _creditOriginalAppendix;
	private DateTimeOffset? _creditDate;
	private bool _confirmCreditAndNew; // Übernehmen & neu: wirklich verwerfen und etwas Neues bestellen?

	private int? _appendicesOf;  // welche Rechnung gerade ihre Anhänge zeigt

	// Zeile bearbeiten (in Entwurfs-Rechnungen).
	private InvoiceLine? _editLine;
	private string? _linePublicNote;
	private string? _lineInternalNote;
	private int? _lineActionCodeId;
	private OrderInstanceOption? _lineMachine;  // getauschte Maschine
	private OrderInstanceOption? _machineConfirm; // die Nachfrage nach dem Wechsel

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

	private bool _full;                         // alle Details zeigen
}
