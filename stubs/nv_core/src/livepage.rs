// The LivePage object: one client's open page. Box changes, page undo/redo (box, ink, settings and the
// live editors' text steps in one history), settings, presence and cursors; every change is told to each listener open on the page (outside the service lock).

use crate::callbacks::LivePageListenerRef;
use crate::editor::EditorSession;
use crate::ffi::{arg, arg_bytes, arg_opt_str, arg_str, obj_in, obj_out, ret, ret_bytes, ret_str, CoreError, RustBuffer, RustCallStatus, Writer};
use crate::json::Json;
use crate::pages::*;
use crate::store::{lock, now, Core, Service};
use crate::tree::TrashKind;
use std::collections::BTreeMap;
use std::sync::atomic::{AtomicBool, AtomicU64, Ordering};
use std::sync::{Arc, Mutex, Weak};

/// One page step: boxes and ink strokes before/after (None = absent), the settings before/after, and text edits
/// (field, lines before, lines after) made by live editor sessions (`by`: their keys).
#[derive(Default)]
struct Step {
    boxes: Vec<(String, Option<BoxData>, Option<BoxData>)>,
    ink: Vec<(String, Option<Stroke>, Option<Stroke>)>,
    settings: Option<((String, String), (String, String))>,
    text: Vec<(String, Vec<Line>, Vec<Line>)>,
    by: Vec<usize>,
    linked: Vec<Weak<EditorSession>>,
}

#[derive(Default)]
struct Hist {
    undo: Vec<Step>,
    redo: Vec<Step>,
}

pub struct LivePage {
    pub core: Arc<Core>,
    pub page_id: String,
    pub user: String,
    client: u64,
    closed: AtomicBool,
    changed: AtomicBool,
    hist: Mutex<Hist>,
    /// the live editor sessions open on the page
    pub sessions: Mutex<Vec<Weak<EditorSession>>>,
}

/// A client open on a page (presence, cursor, listener).
struct Client {
    svc: usize,
    page: String,
    user: String,
    announced: Option<bool>,
    cursor: Option<(String, u32, u32)>,
    listener: Option<Arc<LivePageListenerRef>>,
}

static CLIENTS: Mutex<BTreeMap<u64, Client>> = Mutex::new(BTreeMap::new());
static NEXT_CLIENT: AtomicU64 = AtomicU64::new(1);

fn svc_key(core: &Core) -> usize {
    Arc::as_ptr(&core.service) as *const () as usize
}

/// Tells every listener open on the page its new PageInfo.
pub fn notify(core: &Core, page_id: &str) {
    let Some(info) = core.with_service(|s| page_content(s, page_id).map(|p| page_info(&p.doc))) else { return };
    let key = svc_key(core);
    let listeners: Vec<Arc<LivePageListenerRef>> =
        lock(&CLIENTS).values().filter(|c| c.svc == key && c.page == page_id).filter_map(|c| c.listener.clone()).collect();
    for l in listeners {
        l.on_change(info.clone());
    }
}

fn status_synced() -> Vec<u8> {
    { let mut w = Writer::new(); w.i32(3); w.0 }
}

fn status_ended(reason: i32) -> Vec<u8> {
    { let mut w = Writer::new(); w.i32(5).i32(reason).str(""); w.0 }
}

/// Whether `account` may read the page's content now (not locked, or its locked notes are unlocked).
pub fn readable(s: &Service, page_id: &str, account: &str) -> bool {
    match s.notes.page(page_id).and_then(|p| p.locked_by.as_deref()) {
        None => true,
        Some(_) => crate::locks::unlocked(s, account),
    }
}

/// Checks that `user` may read the page: a live page of the tree that they see (403 unseen, 404
/// unknown or in the trash: see sharing.rs) and that is not locked to them (403).
pub fn can_read(s: &Service, page_id: &str, user: &str) -> Result<(), CoreError> {
    s.page_for_reading(page_id, user)?;
    match readable(s, page_id, user) {
        true => Ok(()),
        false => Err(CoreError::forbidden("This page is locked")),
    }
}

impl LivePage {
    fn open(core: Arc<Core>, page_id: String, listener: u64) -> Result<Arc<LivePage>, CoreError> {
        let me = core.me()?;
        core.with_service(|s| {
            can_read(s, &page_id, &me)?;
            page_mut(s, &page_id);
            Ok(())
        })?;
        let client = NEXT_CLIENT.fetch_add(1, Ordering::Relaxed);
        let l = Arc::new(LivePageListenerRef::new(listener));
        let c = Client { svc: svc_key(&core), page: page_id.clone(), user: me.clone(), announced: None, cursor: None, listener: Some(l.clone()) };
        lock(&CLIENTS).insert(client, c);
        l.on_status(status_synced());
        Ok(Arc::new(LivePage { core, page_id, user: me, client, closed: false.into(), changed: false.into(), hist: Default::default(), sessions: Default::default() }))
    }

    pub fn live(&self) -> Result<(), BoxError> {
        if self.closed.load(Ordering::SeqCst) { Err(BoxError::Closed) } else { Ok(()) }
    }

    /// Runs a change on the page's document, keeping an undo step for its boxes, ink and settings.
    pub fn change<R>(&self, f: impl FnOnce(&mut PageDoc) -> Result<R, BoxError>) -> Result<R, BoxError> {
        self.live()?;
        let r = self.core.with_service(|s| {
            if !readable(s, &self.page_id, &self.user) {
                return Err(BoxError::Invalid("This page is locked".into()));
            }
            let p = page_mut(s, &self.page_id).ok_or(BoxError::Closed)?;
            let before = p.doc.clone();
            let r = f(&mut p.doc)?;
            if p.doc != before {
                if let Some(step) = diff(&before, &p.doc) {
                    let mut h = lock(&self.hist);
                    h.undo.push(step);
                    h.redo.clear();
                }
                touch(s, &self.page_id);
            }
            Ok(r)
        })?;
        self.changed.store(true, Ordering::SeqCst);
        notify(&self.core, &self.page_id);
        Ok(r)
    }

    /// Marks the page edited (a version is kept when it closes).
    pub fn touched(&self) {
        self.changed.store(true, Ordering::SeqCst);
    }

    /// Keeps a live session's text edit as a page step; `join` adds it to the session's step on top
    /// (a run of typing is one step).
    pub fn text_step(&self, by: usize, field: &str, before: Vec<Line>, after: Vec<Line>, join: bool) {
        let mut h = lock(&self.hist);
        match h.undo.last_mut() {
            Some(s) if join && s.by == [by] && s.text.len() == 1 && s.text[0].0 == field => s.text[0].2 = after,
            _ => h.undo.push(Step { text: vec![(field.into(), before, after)], by: vec![by], ..Default::default() }),
        }
        h.redo.clear();
    }

    /// A live session's own undo (redo) moves its page step on top across, or else is a new step.
    pub fn session_step(&self, by: usize, field: &str, from: Vec<Line>, to: Vec<Line>, undo: bool) {
        let mut g = lock(&self.hist);
        let h = &mut *g;
        let (src, dst) = if undo { (&mut h.undo, &mut h.redo) } else { (&mut h.redo, &mut h.undo) };
        let fits = src.last().is_some_and(|s| {
            s.boxes.is_empty() && s.ink.is_empty() && s.settings.is_none() && matches!(&s.text[..], [(f, b, a)] if f == field && (if undo { (a, b) } else { (b, a) }) == (&from, &to))
        });
        if fits {
            dst.extend(src.pop());
        } else {
            drop(g);
            self.text_step(by, field, from, to, false);
        }
    }

    fn step(&self, undo: bool) -> Result<bool, PageUndoClosed> {
        if self.closed.load(Ordering::SeqCst) {
            return Err(PageUndoClosed);
        }
        let Some(step) = ({
            let mut h = lock(&self.hist);
            if undo { h.undo.pop() } else { h.redo.pop() }
        }) else {
            return Ok(false);
        };
        self.core.with_service(|s| {
            let Some(p) = page_mut(s, &self.page_id) else { return };
            put_back(&mut p.doc.boxes, &step.boxes, undo, |b| &b.id);
            put_back(&mut p.doc.ink, &step.ink, undo, |s| &s.id);
            if let Some((before, after)) = &step.settings {
                let (c, r) = if undo { before } else { after };
                p.doc.color = c.clone();
                p.doc.rules = r.clone();
            }
            let mut text: Vec<_> = step.text.iter().collect();
            if undo {
                text.reverse();
            }
            for (field, before, after) in text {
                if let Some(f) = p.doc.field_mut(field) {
                    *f = if undo { before } else { after }.clone();
                }
            }
            touch(s, &self.page_id);
        });
        let open: Vec<Arc<EditorSession>> = lock(&self.sessions).iter().filter_map(Weak::upgrade).collect();
        for s in open {
            s.take_up_page();
        }
        let sessions: Vec<Arc<EditorSession>> = step.linked.iter().filter_map(Weak::upgrade).collect();
        for s in sessions {
            let _ = if undo { s.undo() } else { s.redo() };
        }
        let mut h = lock(&self.hist);
        if undo { h.redo.push(step) } else { h.undo.push(step) }
        drop(h);
        self.changed.store(true, Ordering::SeqCst);
        notify(&self.core, &self.page_id);
        Ok(true)
    }

    fn close(&self) {
        if self.closed.swap(true, Ordering::SeqCst) {
            return;
        }
        let c = lock(&CLIENTS).remove(&self.client);
        if self.changed.load(Ordering::SeqCst) {
            self.core.with_service(|s| keep_version(s, &self.page_id, Some(&self.user), "edit"));
        }
        if let Some(l) = c.and_then(|c| c.listener) {
            l.on_status(status_ended(1));
        }
    }

    fn with_client<R>(&self, f: impl FnOnce(&mut Client) -> R) -> Option<R> {
        lock(&CLIENTS).get_mut(&self.client).map(f)
    }

    pub fn doc(&self) -> PageDoc {
        self.core.with_service(|s| page_content(s, &self.page_id).map(|p| p.doc.clone()).unwrap_or_default())
    }
}

impl Drop for LivePage {
    fn drop(&mut self) {
        let c = lock(&CLIENTS).remove(&self.client);
        drop(c);
    }
}

/// Keeps the page's document as a new version.
pub fn keep_version(s: &mut Service, page_id: &str, author: Option<&str>, reason: &str) -> Option<String> {
    let id = s.new_id("ver");
    let title = s.notes.page(page_id)?.title.clone();
    let p = s.pages.get_mut(page_id)?;
    p.versions.push(Version { id: id.clone(), title, author_id: author.map(String::from), reason: reason.into(), at: now(), doc: p.doc.clone() });
    if p.versions.len() > 100 {
        p.versions.remove(0);
    }
    Some(id)
}

/// Each item (by id) that differs between `a` and `b`: (id, before, after), None = absent.
fn changed<T: Clone + PartialEq>(a: &[T], b: &[T], id: fn(&T) -> &String) -> Vec<(String, Option<T>, Option<T>)> {
    let mut ids: Vec<&String> = a.iter().chain(b.iter()).map(id).collect();
    ids.sort();
    ids.dedup();
    let find = |l: &[T], k: &String| l.iter().find(|x| id(x) == k).cloned();
    ids.into_iter()
        .filter_map(|k| {
            let (x, y) = (find(a, k), find(b, k));
            (x != y).then(|| (k.clone(), x, y))
        })
        .collect()
}

/// Puts each changed item back as it was before (undo) or after.
fn put_back<T: Clone>(list: &mut Vec<T>, changes: &[(String, Option<T>, Option<T>)], undo: bool, id: fn(&T) -> &String) {
    for (k, before, after) in changes {
        let want = if undo { before } else { after };
        match (list.iter().position(|x| id(x) == k), want) {
            (Some(i), Some(b)) => list[i] = b.clone(),
            (Some(i), None) => drop(list.remove(i)),
            (None, Some(b)) => list.push(b.clone()),
            (None, None) => {}
        }
    }
}

fn diff(a: &PageDoc, b: &PageDoc) -> Option<Step> {
    let (boxes, ink) = (changed(&a.boxes, &b.boxes, |x| &x.id), changed(&a.ink, &b.ink, |x| &x.id));
    let (sa, sb) = ((a.color.clone(), a.rules.clone()), (b.color.clone(), b.rules.clone()));
    let settings = (sa != sb).then_some((sa, sb));
    (!boxes.is_empty() || !ink.is_empty() || settings.is_some()).then_some(Step { boxes, ink, settings, ..Default::default() })
}

pub fn new_box_id() -> String {
    format!("b{:012x}", crate::store::random_u64() >> 16)
}

fn new_box(id: &str, x: f64, y: f64, w: f64, z: f64, lines: Vec<Line>) -> Result<BoxData, BoxError> {
    if ![x, y, w, z].iter().all(|v| v.is_finite()) || w <= 0.0 {
        return Err(BoxError::Invalid("a box needs a finite place and a width above 0".into()));
    }
    let lines = if lines.is_empty() { vec![Line::para("")] } else { lines };
    Ok(BoxData { id: id.into(), x, y, w, z, wide: false, lines })
}

fn canvas(d: &PageDoc) -> Result<(), BoxError> {
    match d.kind {
        Kind::Canvas => Ok(()),
        Kind::Document => Err(BoxError::Invalid("boxes belong to canvas pages".into())),
    }
}

fn top_z(d: &PageDoc) -> f64 {
    d.boxes.iter().map(|b| b.z).fold(0.0, f64::max)
}

/// Adds copies of `boxes` with new ids, moved by (dx, dy) and their task ids mapped.
fn add_copies(d: &mut PageDoc, boxes: Vec<BoxData>, dx: f64, dy: f64, tasks: &BTreeMap<String, String>) -> Vec<String> {
    let mut z = top_z(d);
    boxes
        .into_iter()
        .map(|mut b| {
            b.id = new_box_id();
            b.x += dx;
            b.y += dy;
            z += 1.0;
            b.z = z;
            for l in &mut b.lines {
                if let Some(t) = l.task_id.as_ref().and_then(|t| tasks.get(t)) {
                    l.task_id = Some(t.clone());
                }
            }
            let id = b.id.clone();
            d.boxes.push(b);
            id
        })
        .collect()
}

pub fn fill(text: &str, date: &str, time: &str) -> String {
    text.replace("{{date}}", date).replace("{{time}}", time)
}

// ---- exports ----

object_exports!(uniffi_nv_core_fn_clone_livepage, uniffi_nv_core_fn_free_livepage, LivePage);

#[no_mangle]
pub extern "C" fn uniffi_nv_core_fn_method_core_open_live_page(core: u64, page_id: RustBuffer, listener: u64, st: &mut RustCallStatus) -> u64 {
    crate::ffi::call(st, move || Ok::<u64, CoreError>(obj_out(LivePage::open(obj_in::<Core>(core), arg_str(page_id), listener)?)))
}

fn page_doc_bytes(core: &Core, id: &str, cached: bool) -> Result<Option<Vec<u8>>, CoreError> {
    let me = core.me()?;
    core.with_service(|s| {
        if cached && s.page_for_reading(id, &me).is_err() {
            return Ok(None);
        }
        // A page in the trash reads too, for one who may restore it (the Trash's preview).
        if cached || s.notes.page_live(id) || s.notes.reach(TrashKind::Page, id, &me, true).is_err() {
            can_read(s, id, &me)?;
        } else if !readable(s, id, &me) {
            return Err(CoreError::forbidden("This page is locked"));
        }
        let doc = page_content(s, id).map(|p| encode_doc(&p.doc));
        Ok(if cached { doc } else { Some(doc.unwrap_or_else(|| encode_doc(&PageDoc::default()))) })
    })
}

export!(fn uniffi_nv_core_fn_method_core_page_document(core: &Core, page_id: RustBuffer) -> RustBuffer {
    Ok(ret_bytes(&page_doc_bytes(core, &arg_str(page_id), false)?.unwrap_or_default()))
});

export!(fn uniffi_nv_core_fn_method_core_cached_page_document(core: &Core, page_id: RustBuffer) -> RustBuffer {
    let doc = page_doc_bytes(core, &arg_str(page_id), true)?;
    let mut w = Writer::new();
    match doc {
        None => w.u8(0),
        Some(d) => w.u8(1).bytes(&d),
    };
    Ok(crate::ffi::ret_buf(w))
});

export!(fn uniffi_nv_core_fn_method_livepage_info(p: &LivePage) -> RustBuffer {
    Ok(RustBuffer::from_vec(page_info(&p.doc())))
});

export!(fn uniffi_nv_core_fn_method_livepage_document(p: &LivePage) -> RustBuffer {
    Ok(ret_bytes(&encode_doc(&p.doc())))
});

export!(fn uniffi_nv_core_fn_method_livepage_unsent_updates(p: &LivePage) -> u32 {
    let _ = p; // every change reaches the stand-in's service at once
    Ok(0)
});

export!(fn uniffi_nv_core_fn_method_livepage_close(p: &LivePage) -> () {
    p.close();
    Ok(())
});

export_err!(BoxError, fn uniffi_nv_core_fn_method_livepage_boxes_json(p: &LivePage, ids: RustBuffer) -> RustBuffer {
    let ids: Vec<String> = arg(ids);
    let d = p.doc();
    let boxes = ids.iter().map(|id| d.find(id).map(|i| box_json(&d.boxes[i])).ok_or_else(|| BoxError::NoSuchBox(id.clone())));
    Ok(ret_str(&Json::obj(vec![("boxes", Json::Arr(boxes.collect::<Result<_, _>>()?))]).dump()))
});

export!(fn uniffi_nv_core_fn_method_livepage_canvas_template_json(p: &LivePage) -> RustBuffer {
    Ok(ret_str(&doc_json(&p.doc()).dump()))
});

export_err!(BoxError, fn uniffi_nv_core_fn_method_livepage_create_box_with_id(p: &LivePage, id: RustBuffer, x: f64, y: f64, w: f64, z: f64) -> () {
    let id = arg_str(id);
    p.change(|d| {
        canvas(d)?;
        if id.is_empty() || d.find(&id).is_some() {
            return Err(BoxError::Exists(id.clone()));
        }
        d.boxes.push(new_box(&id, x, y, w, z, vec![])?);
        Ok(())
    })
});

export_err!(BoxError, fn uniffi_nv_core_fn_method_livepage_create_box(p: &LivePage, x: f64, y: f64, w: f64, z: f64) -> RustBuffer {
    let id = new_box_id();
    p.change(|d| {
        canvas(d)?;
        d.boxes.push(new_box(&id, x, y, w, z, vec![])?);
        Ok(())
    })?;
    Ok(ret_str(&id))
});

fn with_box(p: &LivePage, id: &str, f: impl FnOnce(&mut BoxData) -> Result<(), BoxError>) -> Result<(), BoxError> {
    p.change(|d| {
        let i = d.find(id).ok_or_else(|| BoxError::NoSuchBox(id.into()))?;
        f(&mut d.boxes[i])
    })
}

export_err!(BoxError, fn uniffi_nv_core_fn_method_livepage_move_box(p: &LivePage, id: RustBuffer, x: f64, y: f64) -> () {
    if !x.is_finite() || !y.is_finite() {
        return Err(BoxError::Invalid("a box needs a finite place".into()));
    }
    with_box(p, &arg_str(id), |b| {
        (b.x, b.y) = (x, y);
        Ok(())
    })
});

export_err!(BoxError, fn uniffi_nv_core_fn_method_livepage_resize_box(p: &LivePage, id: RustBuffer, w: f64) -> () {
    if !w.is_finite() || w <= 0.0 {
        return Err(BoxError::Invalid("a box's width must be above 0".into()));
    }
    with_box(p, &arg_str(id), |b| {
        b.w = w;
        Ok(())
    })
});

export_err!(BoxError, fn uniffi_nv_core_fn_method_livepage_bring_to_front(p: &LivePage, id: RustBuffer) -> f64 {
    let id = arg_str(id);
    p.change(|d| {
        let i = d.find(&id).ok_or_else(|| BoxError::NoSuchBox(id.clone()))?;
        let top = d.boxes.iter().filter(|b| b.id != id).map(|b| b.z).fold(f64::MIN, f64::max);
        if d.boxes[i].z <= top {
            d.boxes[i].z = top + 1.0;
        }
        Ok(d.boxes[i].z)
    })
});

fn delete_box(p: &LivePage, id: &str, with_content: bool) -> Result<(), BoxError> {
    p.change(|d| {
        let i = d.find(id).ok_or_else(|| BoxError::NoSuchBox(id.into()))?;
        if !with_content && !d.boxes[i].is_empty() {
            return Err(BoxError::NotEmpty(id.into()));
        }
        d.boxes.remove(i);
        Ok(())
    })
}

export_err!(BoxError, fn uniffi_nv_core_fn_method_livepage_delete_box(p: &LivePage, id: RustBuffer) -> () {
    delete_box(p, &arg_str(id), false)
});

export_err!(BoxError, fn uniffi_nv_core_fn_method_livepage_delete_box_with_content(p: &LivePage, id: RustBuffer) -> () {
    delete_box(p, &arg_str(id), true)
});

export_err!(BoxError, fn uniffi_nv_core_fn_method_livepage_paste_boxes(p: &LivePage, json: RustBuffer, at_x: RustBuffer, at_y: RustBuffer, task_map: RustBuffer) -> RustBuffer {
    let (json, at_x, at_y, tasks): (String, Option<f64>, Option<f64>, BTreeMap<String, String>) = (arg_str(json), arg(at_x), arg(at_y), arg(task_map));
    let j = Json::parse(&json).ok_or_else(|| BoxError::Invalid("not a boxes clipboard".into()))?;
    let boxes: Vec<BoxData> = j.get("boxes").arr().iter().filter_map(box_from_json).collect();
    if boxes.is_empty() {
        return Err(BoxError::Invalid("the clipboard holds no boxes".into()));
    }
    let min_x = boxes.iter().map(|b| b.x).fold(f64::MAX, f64::min);
    let min_y = boxes.iter().map(|b| b.y).fold(f64::MAX, f64::min);
    let (dx, dy) = (at_x.map_or(24.0, |x| x - min_x), at_y.map_or(24.0, |y| y - min_y));
    let ids = p.change(|d| {
        canvas(d)?;
        Ok(add_copies(d, boxes, dx, dy, &tasks))
    })?;
    Ok(ret(&ids))
});

export_err!(BoxError, fn uniffi_nv_core_fn_method_livepage_duplicate_boxes(p: &LivePage, ids: RustBuffer) -> RustBuffer {
    let ids: Vec<String> = arg(ids);
    let new = p.change(|d| {
        let boxes = ids.iter().map(|id| d.find(id).map(|i| d.boxes[i].clone()).ok_or_else(|| BoxError::NoSuchBox(id.clone())));
        let boxes = boxes.collect::<Result<Vec<_>, _>>()?;
        Ok(add_copies(d, boxes, 24.0, 24.0, &BTreeMap::new()))
    })?;
    Ok(ret(&new))
});

export_err!(BoxError, fn uniffi_nv_core_fn_method_livepage_insert_template_content(p: &LivePage, content: RustBuffer, kind: RustBuffer, date: RustBuffer, time: RustBuffer) -> RustBuffer {
    let (content, _kind, date, time) = (arg_str(content), arg_str(kind), arg_str(date), arg_str(time));
    let j = Json::parse(&content).ok_or_else(|| BoxError::Invalid("not template content".into()))?;
    let (mut body, mut boxes) = template_parts(&j);
    for l in body.iter_mut().chain(boxes.iter_mut().flat_map(|b| b.lines.iter_mut())) {
        l.text = fill(&l.text, &date, &time);
    }
    let ids = p.change(|d| {
        if d.body.len() == 1 && d.body[0].text.is_empty() && !body.is_empty() {
            d.body.clear();
        }
        d.body.extend(body);
        if d.kind == Kind::Document {
            d.body.extend(boxes.into_iter().flat_map(|b| b.lines));
            return Ok(vec![]);
        }
        Ok(add_copies(d, boxes, 0.0, 0.0, &BTreeMap::new()))
    })?;
    Ok(ret(&ids))
});

export_err!(BoxError, fn uniffi_nv_core_fn_method_livepage_import_markdown_file(p: &LivePage, markdown: RustBuffer, name_page: i8, y: RustBuffer) -> RustBuffer {
    let (md, name_page, y): (String, bool, Option<f64>) = (arg_str(markdown), name_page != 0, arg(y));
    let mut lines = markdown_lines(&md);
    let mut title = None;
    if name_page && lines.first().is_some_and(|l| l.kind == "heading" && l.level == 1) {
        title = Some(lines.remove(0).text);
    }
    let id = new_box_id();
    let made = p.change(|d| {
        canvas(d)?;
        if lines.is_empty() {
            return Ok(false);
        }
        let y = y.unwrap_or_else(|| d.boxes.iter().map(|b| b.y + 40.0 * b.lines.len() as f64).fold(0.0, f64::max) + 40.0);
        let z = top_z(d) + 1.0;
        d.boxes.push(new_box(&id, 40.0, y, 560.0, z, std::mem::take(&mut lines))?);
        Ok(true)
    })?;
    let mut w = Writer::new();
    w.put(&title).put(&made.then_some(id));
    Ok(crate::ffi::ret_buf(w))
});

export_err!(BoxError, fn uniffi_nv_core_fn_method_livepage_set_page_settings(p: &LivePage, color: RustBuffer, rules: RustBuffer) -> i8 {
    let (color, rules) = (arg_opt_str(color), arg_opt_str(rules));
    p.change(|d| {
        let before = (d.color.clone(), d.rules.clone());
        if let Some(c) = color {
            d.color = c;
        }
        if let Some(r) = rules {
            d.rules = r;
        }
        Ok((before != (d.color.clone(), d.rules.clone())) as i8)
    })
});

export_err!(PageUndoClosed, fn uniffi_nv_core_fn_method_livepage_undo(p: &LivePage) -> i8 {
    Ok(p.step(true)? as i8)
});

export_err!(PageUndoClosed, fn uniffi_nv_core_fn_method_livepage_redo(p: &LivePage) -> i8 {
    Ok(p.step(false)? as i8)
});

export!(fn uniffi_nv_core_fn_method_livepage_can_undo(p: &LivePage) -> i8 {
    Ok(!lock(&p.hist).undo.is_empty() as i8)
});

export!(fn uniffi_nv_core_fn_method_livepage_can_redo(p: &LivePage) -> i8 {
    Ok(!lock(&p.hist).redo.is_empty() as i8)
});

// Links the page's last step with the last step of each session: undoing or redoing the page step
// also undoes or redoes theirs. False when there is no page step to link.
export!(fn uniffi_nv_core_fn_method_livepage_link_undo_steps(p: &LivePage, sessions: RustBuffer) -> i8 {
    let mut r = crate::ffi::read_buf(sessions);
    let sessions: Vec<Arc<EditorSession>> = (0..r.i32().max(0)).map(|_| obj_in::<EditorSession>(r.u64())).collect();
    let mut h = lock(&p.hist);
    let Some(mut step) = h.undo.pop() else { return Ok(0) };
    // A live session's last edit is a page step: those on top fold into one step.
    let keys: Vec<usize> = sessions.iter().filter(|s| s.is_live_on(p)).map(|s| s.step_key()).collect();
    let mut seen = step.by.clone();
    while let Some(prev) = h.undo.last().filter(|s| !s.by.is_empty() && s.by.iter().all(|b| keys.contains(b) && !seen.contains(b))) {
        seen.extend(prev.by.iter().copied());
        let mut prev = h.undo.pop().unwrap_or_default();
        prev.boxes.append(&mut step.boxes);
        prev.ink.append(&mut step.ink);
        prev.text.append(&mut step.text);
        prev.by.append(&mut step.by);
        prev.linked.append(&mut step.linked);
        prev.settings = step.settings.take(); // a session's step holds text only
        step = prev;
    }
    step.linked.extend(sessions.iter().filter(|s| !s.is_live_on(p) && s.can_undo()).map(Arc::downgrade));
    h.undo.push(step);
    Ok(1)
});

export!(fn uniffi_nv_core_fn_method_livepage_announce_presence(p: &LivePage, can_edit: i8) -> () {
    p.with_client(|c| c.announced = Some(can_edit != 0));
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_livepage_presence(p: &LivePage) -> RustBuffer {
    let key = svc_key(&p.core);
    let users: Vec<(String, bool)> = lock(&CLIENTS).values().filter(|c| c.svc == key && c.page == p.page_id).filter_map(|c| Some((c.user.clone(), c.announced?))).collect();
    // One presence state per announced client: {"user":{id,name,color,canEdit}}.
    let states: Vec<String> = (users.into_iter())
        .map(|(u, edit)| {
            let (name, color) = p.core.with_service(|s| s.account(&u).map(|a| (a.user.name.clone(), a.user.color.clone()))).unwrap_or_default();
            Json::obj(vec![("user", Json::obj(vec![("id", Json::s(&u)), ("name", Json::s(&name)), ("color", Json::s(&color)), ("canEdit", Json::Bool(edit))]))]).dump()
        })
        .collect();
    Ok(ret(&states))
});

export!(fn uniffi_nv_core_fn_method_livepage_remote_cursors(p: &LivePage) -> RustBuffer {
    let key = svc_key(&p.core);
    let others: Vec<(u64, String, (String, u32, u32))> = lock(&CLIENTS)
        .iter()
        .filter(|(id, c)| **id != p.client && c.svc == key && c.page == p.page_id)
        .filter_map(|(id, c)| Some((*id, c.user.clone(), c.cursor.clone()?)))
        .collect();
    let mut w = Writer::new();
    w.i32(others.len() as i32);
    for (client, user, (bx, a, h)) in others {
        let (name, color) = p.core.with_service(|s| s.account(&user).map(|a| (a.user.name.clone(), a.user.color.clone()))).unwrap_or_default();
        w.u64(client).str(&user).str(&name).str(&color).str(&bx).u32(a).u32(h);
    }
    Ok(crate::ffi::ret_buf(w))
});

export!(fn uniffi_nv_core_fn_method_livepage_set_local_cursor(p: &LivePage, box_id: RustBuffer, anchor: u32, head: u32) -> () {
    let b = arg_str(box_id);
    p.with_client(|c| c.cursor = Some((b, anchor, head)));
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_livepage_clear_local_cursor(p: &LivePage) -> () {
    p.with_client(|c| c.cursor = None);
    Ok(())
});

// ---- free functions over documents ----

export!(fn uniffi_nv_core_fn_func_read_page(update: RustBuffer) -> RustBuffer {
    let d = decode_doc(&arg_bytes(update)).ok_or_else(bad_doc)?;
    Ok(RustBuffer::from_vec(page_info(&d)))
});

/// TaskLineInput: 1 Shown { title, done, due } | 2 Hidden.
fn task_inputs(rb: RustBuffer) -> BTreeMap<String, (String, bool)> {
    let mut r = crate::ffi::read_buf(rb);
    let mut m = BTreeMap::new();
    for _ in 0..r.i32().max(0) {
        let id = r.string();
        if r.i32() == 1 {
            let (title, done, _due) = (r.string(), r.bool(), r.opt_string());
            m.insert(id, (title, done));
        }
    }
    m
}

/// The page as Markdown: its title as a heading, then the body and each box, top to bottom.
pub fn doc_markdown(d: &PageDoc, title: &str, tasks: &BTreeMap<String, (String, bool)>) -> String {
    let mut out = Vec::new();
    if !title.trim().is_empty() {
        out.push(format!("# {}", title.trim()));
        out.push(String::new());
    }
    let mut boxes: Vec<&BoxData> = d.boxes.iter().collect();
    boxes.sort_by(|a, b| a.y.total_cmp(&b.y).then(a.x.total_cmp(&b.x)));
    for lines in std::iter::once(&d.body).chain(boxes.iter().map(|b| &b.lines)) {
        let md: Vec<String> = lines_markdown(lines, tasks).into_iter().filter(|l| !l.is_empty()).collect();
        if !md.is_empty() {
            out.push(md.join("\n"));
            out.push(String::new());
        }
    }
    out.join("\n").trim_end().to_string()
}

export!(fn uniffi_nv_core_fn_func_page_markdown(update: RustBuffer, title: RustBuffer, tasks: RustBuffer) -> RustBuffer {
    let d = decode_doc(&arg_bytes(update)).ok_or_else(bad_doc)?;
    Ok(ret_str(&doc_markdown(&d, &arg_str(title), &task_inputs(tasks))))
});

export!(fn uniffi_nv_core_fn_func_new_box_id() -> RustBuffer {
    Ok(ret_str(&new_box_id()))
});

export!(fn uniffi_nv_core_fn_func_core_version() -> RustBuffer {
    Ok(ret_str(concat!("nv_core stand-in ", env!("CARGO_PKG_VERSION"))))
});
