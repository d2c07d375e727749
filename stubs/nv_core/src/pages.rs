// Page content: what the boxes, body and ink of a page hold, keyed by page id, a page's versions,
// the document bytes, PageInfo, and the JSON the app copies boxes and templates with. The page
// itself (title, icon, section, workspace, lock, trash) is the tree's (tree.rs): content is kept
// only for pages the tree has, and goes when the tree drops the page.
//
// Other modules: `page_content(s, id)` reads a page's content, `page_mut(s, id)` makes it on first
// use, `touch(s, id)` marks the page changed, `page_text(s, id, user)` is what search reads.

use crate::ffi::{CoreError, FfiError, Reader, Writer};
use crate::json::Json;
use crate::store::{now, Persist, Service};
use std::collections::BTreeMap;

// ---- errors ----

#[derive(Debug, Clone, PartialEq)]
pub enum BoxError {
    NoSuchBox(String),
    Exists(String),
    NotEmpty(String),
    Invalid(String),
    Closed,
}

impl FfiError for BoxError {
    fn write(&self, w: &mut Writer) {
        match self {
            BoxError::NoSuchBox(m) => w.i32(1).str(m),
            BoxError::Exists(m) => w.i32(2).str(m),
            BoxError::NotEmpty(m) => w.i32(3).str(m),
            BoxError::Invalid(m) => w.i32(4).str(m),
            BoxError::Closed => w.i32(5),
        };
    }
}

/// PageUndoError has one variant, Closed.
pub struct PageUndoClosed;
impl FfiError for PageUndoClosed {
    fn write(&self, w: &mut Writer) {
        w.i32(1);
    }
}

// ---- the model ----

/// A mark over [from, to) of a line, in UTF-16 units; `kind` is the ViewMarkKind / Mark tag
/// (1 bold, 2 italic, 3 underline, 4 strike, 5 code, 6 link, 7 color, 8 highlight, 9 comment), or
/// an atom's: MENTION or PAGE_LINK over the U+FFFC characters that stand for it, `value` then its
/// attributes as JSON ({"id","label"} / {"pageId","title"}).
#[derive(Default, Clone, Debug, PartialEq)]
pub struct Span {
    pub from: u32,
    pub to: u32,
    pub kind: i32,
    pub value: Option<String>,
}
persist!(Span { from, to, kind, value });

/// One line of a box: `kind` paragraph | heading | codeBlock | horizontalRule | taskRef;
/// `list` "" | bulletList | orderedList | taskList | blockquote | callout | detailsSummary |
/// detailsContent (a toggle's summary, and the lines in it) | table (`attrs` name the cell, see
/// table.rs); `level` is a heading's level, `indent` a list line's nesting.
#[derive(Default, Clone, Debug, PartialEq)]
pub struct Line {
    pub text: String,
    pub kind: String,
    pub level: u8,
    pub list: String,
    pub indent: u8,
    pub checked: bool,
    pub marks: Vec<Span>,
    pub task_id: Option<String>,
    /// A JSON object of a block's attributes (image src, file name, code language) or "".
    pub attrs: String,
}
persist!(Line { text, kind, level, list, indent, checked, marks, task_id, attrs });

pub const MENTION: i32 = 11;
pub const PAGE_LINK: i32 = 12;

impl Line {
    pub fn para(text: &str) -> Line {
        Line { text: text.into(), kind: "paragraph".into(), ..Default::default() }
    }
    pub fn len16(&self) -> u32 {
        u16len(&self.text)
    }
}

#[derive(Default, Clone, Debug, PartialEq)]
pub struct BoxData {
    pub id: String,
    pub x: f64,
    pub y: f64,
    pub w: f64,
    pub z: f64,
    pub wide: bool,
    pub lines: Vec<Line>,
}
persist!(BoxData { id, x, y, w, z, wide, lines });

impl BoxData {
    pub fn is_empty(&self) -> bool {
        self.lines.iter().all(|l| l.text.trim().is_empty() && l.kind == "paragraph")
    }
}

persist_enum!(pub enum Kind { Canvas, Document });

/// A stroke: plain geometry, `points` as x, y pairs.
#[derive(Default, Clone, Debug, PartialEq)]
pub struct Stroke {
    pub id: String,
    pub tool: u8,
    pub color: u32,
    pub width: f32,
    pub z: String,
    pub created_ms: u64,
    pub points: Vec<f32>,
}
persist!(Stroke { id, tool, color, width, z, created_ms, points });

/// What a page's document holds (the document bytes are this, serialized).
#[derive(Default, Clone, Debug, PartialEq)]
pub struct PageDoc {
    pub kind: Kind,
    pub color: String,
    pub rules: String,
    pub body: Vec<Line>,
    pub boxes: Vec<BoxData>,
    pub ink: Vec<Stroke>,
}
persist!(PageDoc { kind, color, rules, body, boxes, ink });

#[derive(Default, Clone)]
pub struct Version {
    pub id: String,
    pub title: String,
    pub author_id: Option<String>,
    pub reason: String,
    pub at: String,
    pub doc: PageDoc,
}
persist!(Version { id, title, author_id, reason, at, doc });

/// A page's content and its versions.
#[derive(Default, Clone)]
pub struct PageData {
    pub doc: PageDoc,
    pub versions: Vec<Version>,
}
persist!(PageData { doc, versions });

impl PageDoc {
    pub fn find(&self, id: &str) -> Option<usize> {
        self.boxes.iter().position(|b| b.id == id)
    }
    /// The lines an editor field names: "default" (the page body) or "box:<id>".
    pub fn field(&self, field: &str) -> Option<&Vec<Line>> {
        match field.strip_prefix("box:") {
            Some(id) => self.find(id).map(|i| &self.boxes[i].lines),
            None => (field == "default").then_some(&self.body),
        }
    }
    pub fn field_mut(&mut self, field: &str) -> Option<&mut Vec<Line>> {
        match field.strip_prefix("box:") {
            Some(id) => self.find(id).map(|i| &mut self.boxes[i].lines),
            None => (field == "default").then_some(&mut self.body),
        }
    }
    /// Every line of the page, body first, then boxes top to bottom.
    pub fn all_lines(&self) -> Vec<&Line> {
        let mut boxes: Vec<&BoxData> = self.boxes.iter().collect();
        boxes.sort_by(|a, b| a.y.total_cmp(&b.y).then(a.x.total_cmp(&b.x)));
        self.body.iter().chain(boxes.into_iter().flat_map(|b| b.lines.iter())).collect()
    }
    pub fn text(&self) -> String {
        self.all_lines().iter().map(|l| plain(l)).filter(|t| !t.is_empty()).collect::<Vec<_>>().join("\n")
    }
}

const DOC_MAGIC: &[u8] = b"NVDOC1";

pub fn encode_doc(d: &PageDoc) -> Vec<u8> {
    let mut w = Writer(DOC_MAGIC.to_vec());
    w.put(d);
    w.0
}

/// The document in `b`; the empty update (two zero bytes) is an empty page.
pub fn decode_doc(b: &[u8]) -> Option<PageDoc> {
    if b == [0, 0] {
        return Some(PageDoc::default());
    }
    let rest = b.strip_prefix(DOC_MAGIC)?;
    let mut r = Reader::new(rest.to_vec());
    std::panic::catch_unwind(std::panic::AssertUnwindSafe(|| PageDoc::load(&mut r))).ok()
}

/// Comments, templates, files and locked notes (one Service field).
#[derive(Default)]
pub struct Extras {
    pub threads: Vec<crate::comments::Thread>,
    pub templates: Vec<crate::templates::Template>,
    /// section id -> Some(template id) | None (no default)
    pub section_defaults: BTreeMap<String, Option<String>>,
    pub files: Vec<crate::templates::StoredFile>,
    pub locked_notes: Vec<crate::locks::LockedNotes>,
    /// file id -> the account that uploaded it
    pub uploaders: BTreeMap<String, String>,
}
persist!(Extras { threads, templates, section_defaults, files, locked_notes, uploaders });

// ---- the store ----

/// A page's content, once opened or written.
pub fn page_content<'a>(s: &'a Service, id: &str) -> Option<&'a PageData> {
    s.pages.get(id)
}

/// The content of a live page of the tree, made (an empty canvas) on first use; None when the tree
/// has no such page out of the trash.
pub fn page_mut<'a>(s: &'a mut Service, id: &str) -> Option<&'a mut PageData> {
    s.notes.page_live(id).then(|| s.pages.entry(id.to_string()).or_default())
}

/// Marks the page changed now (the tree's updated_at, which sync and search order by).
pub fn touch(s: &mut Service, id: &str) {
    if let Some(p) = s.notes.pages.iter_mut().find(|p| p.id == id) {
        p.updated_at = now();
    }
}

/// The page's text as search and exports read it ("" while the page is locked to `user`).
pub fn page_text(s: &Service, id: &str, user: &str) -> String {
    match page_content(s, id) {
        Some(p) if crate::livepage::readable(s, id, user) => p.doc.text(),
        _ => String::new(),
    }
}

/// Gives page `to` a copy of the content of page `from` (not its versions).
pub fn copy_content(s: &mut Service, from: &str, to: &str) {
    if let Some(doc) = page_content(s, from).map(|p| p.doc.clone()) {
        s.pages.insert(to.to_string(), PageData { doc, versions: vec![] });
    }
}

/// Drops what belonged to pages the tree removed for good: their content, comments and the link
/// of their tasks.
pub fn drop_removed_pages(s: &mut Service) {
    let threads = s.page_extras.threads.iter().map(|t| &t.page_id);
    let gone: Vec<String> = s.pages.keys().chain(threads).filter(|id| s.notes.page(id).is_none()).cloned().collect();
    s.pages.retain(|id, _| !gone.contains(id));
    s.page_extras.threads.retain(|t| !gone.contains(&t.page_id));
    for t in s.tasks.tasks.iter_mut().filter(|t| t.page_id.as_ref().is_some_and(|p| gone.contains(p))) {
        t.page_id = None;
    }
}

// ---- UTF-16 helpers ----

pub fn u16len(s: &str) -> u32 {
    s.encode_utf16().count() as u32
}

/// The byte index of a UTF-16 offset (clamped to the end, rounded down to a char boundary).
pub fn byte_at(s: &str, off: u32) -> usize {
    let mut n = 0u32;
    for (i, c) in s.char_indices() {
        if n >= off {
            return i;
        }
        n += c.len_utf16() as u32;
    }
    s.len()
}

// ---- PageInfo ----

pub fn write_mark(w: &mut Writer, m: &Span) {
    w.i32(m.kind);
    match m.kind {
        6 | 7 | 9 | 10 => {
            w.str(m.value.as_deref().unwrap_or(""));
        }
        8 => {
            w.opt_str(m.value.as_deref());
        }
        _ => {}
    }
}

/// Text runs of a line: cut at every mark edge and around each atom, each run carrying the marks
/// (not atoms) covering it.
pub fn runs(l: &Line) -> Vec<(u32, u32, Vec<&Span>)> {
    let len = l.len16();
    let marks: Vec<&Span> = l.marks.iter().filter(|m| m.kind < MENTION).collect();
    let mut cuts = vec![0, len];
    for m in &marks {
        cuts.push(m.from.min(len));
        cuts.push(m.to.min(len));
    }
    cuts.extend(atoms(l).iter().flat_map(|a| [a.0, a.0 + 1]));
    cuts.sort();
    cuts.dedup();
    cuts.windows(2)
        .map(|c| (c[0], c[1] - c[0], marks.iter().copied().filter(|m| m.from <= c[0] && m.to >= c[1] && m.to > m.from).collect()))
        .filter(|r: &(u32, u32, Vec<&Span>)| r.1 > 0)
        .collect()
}

/// The atoms of a line: (column, "mention" | "pageLink", attributes) for each U+FFFC an atom mark
/// covers.
pub fn atoms(l: &Line) -> Vec<(u32, &'static str, Json)> {
    let mut at = 0;
    let mut out = Vec::new();
    for c in l.text.chars() {
        let m = l.marks.iter().find(|m| m.kind >= MENTION && m.from <= at && at < m.to);
        if let Some(m) = m.filter(|_| c == '\u{FFFC}') {
            let attrs = m.value.as_deref().and_then(Json::parse).unwrap_or_default();
            out.push((at, if m.kind == MENTION { "mention" } else { "pageLink" }, attrs));
        }
        at += c.len_utf16() as u32;
    }
    out
}

/// What an atom reads as in plain text: "@label", or the linked page's title in [[ ]].
pub fn atom_text(kind: &str, attrs: &Json) -> String {
    match kind {
        "mention" => format!("@{}", attrs.get("label").str().unwrap_or("")),
        _ => format!("[[{}]]", attrs.get("title").str().or(attrs.get("pageId").str()).unwrap_or("")),
    }
}

/// A line's inline content: its text [from, to) between atoms, and its atoms.
pub enum Inline {
    Text(u32, u32),
    Atom(&'static str, Json),
}

pub fn inlines(l: &Line) -> Vec<Inline> {
    let (mut out, mut from) = (Vec::new(), 0);
    for (at, kind, attrs) in atoms(l) {
        if at > from {
            out.push(Inline::Text(from, at));
        }
        out.push(Inline::Atom(kind, attrs));
        from = at + 1;
    }
    if l.len16() > from {
        out.push(Inline::Text(from, l.len16()));
    }
    out
}

/// A line's text over [from, to) (UTF-16 columns).
fn text_in(l: &Line, from: u32, to: u32) -> &str {
    &l.text[byte_at(&l.text, from)..byte_at(&l.text, to)]
}

/// A line's text with its atoms as they read.
pub fn plain(l: &Line) -> String {
    inlines(l)
        .iter()
        .map(|p| match p {
            Inline::Text(a, b) => text_in(l, *a, *b).to_string(),
            Inline::Atom(k, attrs) => atom_text(k, attrs),
        })
        .collect()
}

// ---- the document's blocks ----

/// A block of a field as the app's document holds it: its type and attributes, and either the
/// line whose inline content it shows or the blocks in it.
pub struct Block<'a> {
    pub kind: &'a str,
    pub attrs: Vec<(&'static str, Json)>,
    pub line: Option<&'a Line>,
    pub kids: Vec<Block<'a>>,
}

pub fn block<'a>(kind: &'a str, attrs: Vec<(&'static str, Json)>, line: Option<&'a Line>, kids: Vec<Block<'a>>) -> Block<'a> {
    Block { kind, attrs, line, kids }
}

/// A line as a block: a heading, code block, rule, task reference or paragraph.
pub fn line_block(l: &Line) -> Block<'_> {
    match l.kind.as_str() {
        "heading" => block("heading", vec![("level", Json::Num(l.level.max(1) as f64))], Some(l), vec![]),
        "codeBlock" => block("codeBlock", vec![("language", Json::parse(&l.attrs).unwrap_or_default().get("language").clone())], Some(l), vec![]),
        "horizontalRule" => block("horizontalRule", vec![], None, vec![]),
        "taskRef" => block("taskRef", vec![("taskId", Json::s(l.task_id.as_deref().unwrap_or("")))], None, vec![]),
        _ => block("paragraph", vec![], Some(l), vec![]),
    }
}

/// A field's lines as blocks: a run of list lines of one kind is one list (a quote or callout holds
/// its lines), a summary line with the content lines after it a toggle, a run of table lines a table.
pub fn blocks(lines: &[Line]) -> Vec<Block<'_>> {
    let (mut out, mut i) = (Vec::new(), 0);
    while i < lines.len() {
        let list = lines[i].list.as_str();
        let inner = match list {
            "detailsSummary" => "detailsContent",
            "bulletList" | "orderedList" | "taskList" | "blockquote" | "callout" | "table" => list,
            _ => "",
        };
        let g = &lines[i..i + 1 + lines[i + 1..].iter().take_while(|l| !inner.is_empty() && l.list == inner).count()];
        out.push(match list {
            "bulletList" | "orderedList" => block(list, vec![], None, g.iter().map(|l| block("listItem", vec![], None, vec![line_block(l)])).collect()),
            "taskList" => block(list, vec![], None, g.iter().map(|l| block("taskItem", vec![("checked", Json::Bool(l.checked))], None, vec![line_block(l)])).collect()),
            "blockquote" | "callout" => block(list, vec![], None, g.iter().map(line_block).collect()),
            "detailsSummary" => {
                let content = block("detailsContent", vec![], None, g[1..].iter().map(line_block).collect());
                block("details", vec![("open", Json::Bool(true))], None, vec![block("detailsSummary", vec![], Some(&g[0]), vec![]), content])
            }
            "table" => crate::table::as_block(g),
            _ => line_block(&g[0]),
        });
        i += g.len();
    }
    out
}

const NODE_KINDS: &[&str] = &["text", "paragraph", "heading", "blockquote", "codeBlock", "horizontalRule", "hardBreak", "bulletList", "orderedList", "listItem", "taskList", "taskItem", "taskRef", "callout", "details", "detailsSummary", "detailsContent", "table", "tableRow", "tableCell", "tableHeader", "image", "fileAttachment", "mention", "pageLink"];

/// A ContentNode's kind and attributes.
fn node_head(w: &mut Writer, kind: &str, attrs: &[(&str, Json)]) {
    w.i32(NODE_KINDS.iter().position(|k| *k == kind).unwrap_or(0) as i32 + 1);
    w.i32(attrs.len() as i32);
    for (k, v) in attrs {
        w.str(k);
        match v {
            Json::Null => w.i32(1),
            Json::Bool(b) => w.i32(2).bool(*b),
            Json::Num(n) => w.i32(3).f64(*n),
            Json::Str(t) => w.i32(4).str(t),
            j => w.i32(5).str(&j.dump()),
        };
    }
}

/// A block as a ContentNode: a text block's children are its text (one Text node between atoms)
/// and its atoms (Mention / PageLink nodes).
fn write_block(w: &mut Writer, b: &Block) {
    node_head(w, b.kind, &b.attrs);
    w.i32(0); // runs
    let Some(l) = b.line else {
        w.i32(b.kids.len() as i32);
        b.kids.iter().for_each(|k| write_block(w, k));
        w.i32(0); // markers
        return;
    };
    let (parts, rs) = (inlines(l), runs(l));
    w.i32(parts.len() as i32);
    for p in parts {
        match p {
            Inline::Text(a, z) => {
                node_head(w, "text", &[]);
                let rs: Vec<_> = rs.iter().filter(|r| r.0 >= a && r.0 < z).collect();
                w.i32(rs.len() as i32);
                for (from, n, marks) in rs {
                    w.str(text_in(l, *from, from + n));
                    w.i32(marks.len() as i32);
                    marks.iter().for_each(|m| write_mark(w, m));
                }
            }
            Inline::Atom(kind, attrs) => {
                let attrs: Vec<(&str, Json)> = match &attrs {
                    Json::Obj(m) => m.iter().map(|(k, v)| (k.as_str(), v.clone())).collect(),
                    _ => vec![],
                };
                node_head(w, kind, &attrs);
                w.i32(0); // runs
            }
        }
        w.i32(0).i32(0); // children, markers
    }
    w.i32(0); // markers
}

/// Lines as content nodes.
fn write_nodes(w: &mut Writer, lines: &[Line]) {
    let bs = blocks(lines);
    w.i32(bs.len() as i32);
    bs.iter().for_each(|b| write_block(w, b));
}

/// Blocks as the app's document JSON ({"type","attrs","content"}, text without its marks).
pub fn block_json(b: &Block) -> Json {
    let mut o = vec![("type", Json::s(b.kind))];
    if !b.attrs.is_empty() {
        o.push(("attrs", Json::obj(b.attrs.clone())));
    }
    let content: Vec<Json> = match b.line {
        Some(l) => inlines(l)
            .into_iter()
            .map(|p| match p {
                Inline::Text(a, z) => Json::obj(vec![("type", Json::s("text")), ("text", Json::s(text_in(l, a, z)))]),
                Inline::Atom(kind, attrs) => Json::obj(vec![("type", Json::s(kind)), ("attrs", attrs)]),
            })
            .collect(),
        None => b.kids.iter().map(block_json).collect(),
    };
    if !content.is_empty() {
        o.push(("content", Json::Arr(content)));
    }
    Json::obj(o)
}

/// The PageInfo record for a document.
pub fn page_info(d: &PageDoc) -> Vec<u8> {
    let mut w = Writer::new();
    w.put(&d.kind).u32(1).bool(false).str(&d.color).str(&d.rules);
    w.i32(d.boxes.len() as i32);
    for b in &d.boxes {
        w.str(&b.id).f64(b.x).f64(b.y).f64(b.w).f64(b.z).bool(b.wide);
    }
    let mut heads = Vec::new();
    let fields = std::iter::once(("".to_string(), &d.body)).chain(d.boxes.iter().map(|b| (b.id.clone(), &b.lines)));
    for (id, lines) in fields.clone() {
        for (i, l) in lines.iter().enumerate().filter(|(_, l)| l.kind == "heading") {
            heads.push((id.clone(), i as u32, l.level.max(1) as u32, plain(l)));
        }
    }
    w.i32(heads.len() as i32);
    for (id, i, lv, t) in heads {
        w.str(&id).u32(i).u32(lv).str(&t);
    }
    w.str(&d.text());
    let tasks: Vec<String> = d.all_lines().iter().filter_map(|l| l.task_id.clone()).collect();
    w.put(&tasks).i32(0).bool(!d.ink.is_empty());
    let n = 1 + d.boxes.len();
    w.i32(n as i32);
    w.u8(0);
    write_nodes(&mut w, &d.body);
    for b in &d.boxes {
        w.u8(1).str(&b.id);
        write_nodes(&mut w, &b.lines);
    }
    w.0
}

// ---- JSON (box clipboard, templates) ----

pub fn line_json(l: &Line) -> Json {
    let marks = l
        .marks
        .iter()
        .map(|m| {
            Json::obj(vec![
                ("from", Json::Num(m.from as f64)),
                ("to", Json::Num(m.to as f64)),
                ("kind", Json::Num(m.kind as f64)),
                ("value", m.value.as_deref().map(Json::s).unwrap_or(Json::Null)),
            ])
        })
        .collect();
    Json::obj(vec![
        ("text", Json::s(&l.text)),
        ("kind", Json::s(&l.kind)),
        ("level", Json::Num(l.level as f64)),
        ("list", Json::s(&l.list)),
        ("indent", Json::Num(l.indent as f64)),
        ("checked", Json::Bool(l.checked)),
        ("marks", Json::Arr(marks)),
        ("taskId", l.task_id.as_deref().map(Json::s).unwrap_or(Json::Null)),
        ("attrs", Json::s(&l.attrs)),
    ])
}

pub fn line_from_json(j: &Json) -> Option<Line> {
    let text = j.get("text").str()?.to_string();
    let marks = j
        .get("marks")
        .arr()
        .iter()
        .map(|m| Span {
            from: m.get("from").num().unwrap_or(0.0) as u32,
            to: m.get("to").num().unwrap_or(0.0) as u32,
            kind: m.get("kind").num().unwrap_or(1.0) as i32,
            value: m.get("value").str().map(String::from),
        })
        .collect();
    Some(Line {
        text,
        kind: j.get("kind").str().unwrap_or("paragraph").to_string(),
        level: j.get("level").num().unwrap_or(0.0) as u8,
        list: j.get("list").str().unwrap_or("").to_string(),
        indent: j.get("indent").num().unwrap_or(0.0) as u8,
        checked: j.get("checked").bool().unwrap_or(false),
        marks,
        task_id: j.get("taskId").str().map(String::from),
        attrs: j.get("attrs").str().unwrap_or("").to_string(),
    })
}

pub fn lines_json(lines: &[Line]) -> Json {
    Json::Arr(lines.iter().map(line_json).collect())
}

pub fn lines_from_json(j: &Json) -> Vec<Line> {
    j.arr().iter().filter_map(line_from_json).collect()
}

pub fn box_json(b: &BoxData) -> Json {
    Json::obj(vec![
        ("id", Json::s(&b.id)),
        ("x", Json::Num(b.x)),
        ("y", Json::Num(b.y)),
        ("w", Json::Num(b.w)),
        ("z", Json::Num(b.z)),
        ("wide", Json::Bool(b.wide)),
        ("lines", lines_json(&b.lines)),
    ])
}

pub fn box_from_json(j: &Json) -> Option<BoxData> {
    Some(BoxData {
        id: j.get("id").str().unwrap_or("").to_string(),
        x: j.get("x").num()?,
        y: j.get("y").num()?,
        w: j.get("w").num().unwrap_or(320.0),
        z: j.get("z").num().unwrap_or(0.0),
        wide: j.get("wide").bool().unwrap_or(false),
        lines: lines_from_json(j.get("lines")),
    })
}

/// Template content as body lines and boxes: this stand-in's own {"body","boxes"}, or the app's
/// document JSON {"type":"doc","content":[canvasBox{attrs x,y,w,z; content}…, blocks…]}.
pub fn template_parts(j: &Json) -> (Vec<Line>, Vec<BoxData>) {
    if j.get("type").str() != Some("doc") {
        return (lines_from_json(j.get("body")), j.get("boxes").arr().iter().filter_map(box_from_json).collect());
    }
    let (mut body, mut boxes) = (vec![], vec![]);
    for n in j.get("content").arr() {
        if n.get("type").str() != Some("canvasBox") {
            doc_lines(n, "", 0, false, &mut body);
            continue;
        }
        let (a, mut lines) = (n.get("attrs"), vec![]);
        n.get("content").arr().iter().for_each(|k| doc_lines(k, "", 0, false, &mut lines));
        let at = |k: &str, or: f64| a.get(k).num().unwrap_or(or);
        boxes.push(BoxData { id: String::new(), x: at("x", 0.0), y: at("y", 0.0), w: at("w", 320.0), z: at("z", 0.0), wide: false, lines });
    }
    (body, boxes)
}

/// A document-JSON block as lines: lists, checklists and quotes become list lines, headings and
/// code keep their kind, and other containers (callout, table, toggle) give their blocks' lines.
fn doc_lines(n: &Json, list: &str, indent: u8, checked: bool, out: &mut Vec<Line>) {
    let (kids, a) = (n.get("content").arr(), n.get("attrs"));
    match n.get("type").str().unwrap_or("") {
        t @ ("bulletList" | "orderedList" | "taskList") => {
            let indent = if list.is_empty() || list == "blockquote" { indent } else { indent + 1 };
            for item in kids {
                let done = item.get("attrs").get("checked").bool().unwrap_or(false);
                item.get("content").arr().iter().for_each(|k| doc_lines(k, t, indent, done, out));
            }
        }
        "blockquote" => kids.iter().for_each(|k| doc_lines(k, "blockquote", indent, false, out)),
        "horizontalRule" => out.push(Line { kind: "horizontalRule".into(), ..Default::default() }),
        "taskRef" => out.push(Line { kind: "taskRef".into(), task_id: a.get("taskId").str().map(String::from), ..Default::default() }),
        t @ ("paragraph" | "heading" | "codeBlock" | "detailsSummary") => {
            let kind = if t == "detailsSummary" { "paragraph" } else { t };
            let mut l = Line { kind: kind.into(), level: a.get("level").num().unwrap_or(0.0) as u8, list: list.into(), indent, checked, ..Default::default() };
            for t in kids {
                let Some(s) = t.get("text").str() else { continue };
                let from = l.len16();
                l.text.push_str(s);
                for m in t.get("marks").arr() {
                    let (name, ma) = (m.get("type").str().unwrap_or(""), m.get("attrs"));
                    let (kind, value) = match name {
                        "link" => (6, ma.get("href").str()),
                        "highlight" => (8, ma.get("color").str()),
                        n => match crate::editor::mark_name(n) {
                            Some(k) => (k, None),
                            None => continue,
                        },
                    };
                    l.marks.push(Span { from, to: l.len16(), kind, value: value.map(String::from) });
                }
            }
            out.push(l);
        }
        _ => kids.iter().for_each(|k| doc_lines(k, list, indent, checked, out)),
    }
}

/// The whole page as JSON: {"kind","color","rules","body":[lines],"boxes":[boxes]}.
pub fn doc_json(d: &PageDoc) -> Json {
    Json::obj(vec![
        ("kind", Json::s(if d.kind == Kind::Document { "document" } else { "canvas" })),
        ("color", Json::s(&d.color)),
        ("rules", Json::s(&d.rules)),
        ("body", lines_json(&d.body)),
        ("boxes", Json::Arr(d.boxes.iter().map(box_json).collect())),
    ])
}

// ---- markdown ----

pub fn line_markdown(l: &Line, n: usize, tasks: &BTreeMap<String, (String, bool)>) -> String {
    let pad = "  ".repeat(l.indent as usize);
    let body = match l.kind.as_str() {
        "heading" => format!("{} {}", "#".repeat(l.level.clamp(1, 6) as usize), plain(l)),
        "codeBlock" => format!("```\n{}\n```", l.text),
        "horizontalRule" => "---".to_string(),
        "taskRef" => match l.task_id.as_ref().and_then(|t| tasks.get(t)) {
            Some((title, done)) => format!("- [{}] {}", if *done { "x" } else { " " }, title),
            None => String::new(),
        },
        _ => plain(l),
    };
    match l.list.as_str() {
        "bulletList" => format!("{pad}- {body}"),
        "orderedList" => format!("{pad}{n}. {body}"),
        "taskList" => format!("{pad}- [{}] {body}", if l.checked { "x" } else { " " }),
        "blockquote" | "callout" => format!("> {body}"),
        _ => body,
    }
}

pub fn lines_markdown(lines: &[Line], tasks: &BTreeMap<String, (String, bool)>) -> Vec<String> {
    let mut n = 0;
    lines
        .iter()
        .enumerate()
        .map(|(i, l)| {
            n = if l.list == "orderedList" { n + 1 } else { 0 };
            match l.list.as_str() {
                "table" if i > 0 && lines[i - 1].list == "table" => String::new(),
                "table" => crate::table::markdown(&lines[i..]),
                _ => line_markdown(l, n, tasks),
            }
        })
        .collect()
}

/// Markdown to lines (headings, lists, task items, quotes, rules, fenced code).
pub fn markdown_lines(md: &str) -> Vec<Line> {
    let mut out = Vec::new();
    let mut code: Option<Vec<String>> = None;
    for raw in md.lines() {
        if raw.trim_start().starts_with("```") {
            match code.take() {
                Some(c) => out.push(Line { text: c.join("\n"), kind: "codeBlock".into(), ..Default::default() }),
                None => code = Some(Vec::new()),
            }
            continue;
        }
        if let Some(c) = code.as_mut() {
            c.push(raw.to_string());
            continue;
        }
        let indent = (raw.len() - raw.trim_start().len()) / 2;
        let t = raw.trim();
        let mut l = Line::para(t);
        l.indent = indent as u8;
        if t == "---" || t == "***" {
            l = Line { kind: "horizontalRule".into(), ..Default::default() };
        } else if let Some(h) = t.strip_prefix('#') {
            let lv = 1 + h.chars().take_while(|c| *c == '#').count();
            l = Line { text: h.trim_start_matches('#').trim().into(), kind: "heading".into(), level: lv.min(3) as u8, ..Default::default() };
        } else if let Some(rest) = t.strip_prefix("- [ ] ").or(t.strip_prefix("- [x] ")).or(t.strip_prefix("- [X] ")) {
            l.text = rest.into();
            l.list = "taskList".into();
            l.checked = !t.starts_with("- [ ]");
        } else if let Some(rest) = t.strip_prefix("- ").or(t.strip_prefix("* ")) {
            l.text = rest.into();
            l.list = "bulletList".into();
        } else if let Some(rest) = t.split_once(". ").filter(|(n, _)| !n.is_empty() && n.bytes().all(|b| b.is_ascii_digit())) {
            l.text = rest.1.into();
            l.list = "orderedList".into();
        } else if let Some(rest) = t.strip_prefix("> ") {
            l.text = rest.into();
            l.list = "blockquote".into();
        }
        if l.list.is_empty() {
            l.indent = 0;
        }
        out.push(l);
    }
    if let Some(c) = code {
        out.push(Line { text: c.join("\n"), kind: "codeBlock".into(), ..Default::default() });
    }
    while out.last().is_some_and(|l| l.text.is_empty() && l.kind == "paragraph") {
        out.pop();
    }
    out
}

/// Any CoreError for a document that does not decode.
pub fn bad_doc() -> CoreError {
    CoreError::InvalidPage("not a page document".into())
}
