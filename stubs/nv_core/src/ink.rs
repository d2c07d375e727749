// Ink: strokes as plain geometry (x, y points, a width) on the page; the stroke builder, the live
// page's ink calls, the InkPageModel (edits made on a copy, committed through the page) and the
// frame/handle helpers. A stroke's data bytes are the stroke serialized.

use crate::ffi::{arg, obj_in, obj_out, ret, FfiError, Reader, RustBuffer, Writer};
use crate::livepage::LivePage;
use crate::pages::{BoxError, PageDoc, Stroke};
use crate::store::{lock, now_ms, Persist};
use std::sync::atomic::{AtomicU64, Ordering};
use std::sync::{Arc, Mutex};

pub enum InkError {
    Invalid(String),
    Closed,
}

impl FfiError for InkError {
    fn write(&self, w: &mut Writer) {
        match self {
            InkError::Invalid(m) => w.i32(1).str(m),
            InkError::Closed => w.i32(2),
        };
    }
}

fn invalid(m: &str) -> InkError {
    InkError::Invalid(m.into())
}

static SEQ: AtomicU64 = AtomicU64::new(0);

fn new_stroke_id() -> String {
    format!("ink_{:x}{:04x}", now_ms(), SEQ.fetch_add(1, Ordering::Relaxed) & 0xffff)
}

/// A z key above every stroke in `ink` (keys compare as strings).
fn z_above(ink: &[Stroke]) -> String {
    let top = ink.iter().filter_map(|s| u64::from_str_radix(&s.z, 16).ok()).max().unwrap_or(0);
    format!("{:016x}", top + 1)
}

fn z_below(ink: &[Stroke]) -> String {
    let low = ink.iter().filter_map(|s| u64::from_str_radix(&s.z, 16).ok()).min().unwrap_or(1 << 40);
    format!("{:016x}", low.saturating_sub(1))
}

fn encode(s: &Stroke) -> Vec<u8> {
    let mut w = Writer::new();
    w.put(s);
    w.0
}

fn decode(b: &[u8]) -> Option<Stroke> {
    let mut r = Reader::new(b.to_vec());
    std::panic::catch_unwind(std::panic::AssertUnwindSafe(|| Stroke::load(&mut r))).ok().filter(|s| s.points.len() % 2 == 0)
}

fn bounds(s: &Stroke) -> Option<[f32; 4]> {
    if s.points.len() < 2 {
        return None;
    }
    let pad = s.width / 2.0;
    let (xs, ys) = (s.points.iter().step_by(2), s.points.iter().skip(1).step_by(2));
    let (x0, x1) = xs.fold((f32::MAX, f32::MIN), |(a, b), x| (a.min(*x), b.max(*x)));
    let (y0, y1) = ys.fold((f32::MAX, f32::MIN), |(a, b), y| (a.min(*y), b.max(*y)));
    Some([x0 - pad, y0 - pad, x1 + pad, y1 + pad])
}

/// InkStrokeInfo { id, readable, tool, color, width, z, flags, created_ms, point_count, bounds?, points, data }
fn write_info(w: &mut Writer, s: &Stroke) {
    w.str(&s.id).bool(true).u8(s.tool).u32(s.color).f32(s.width).str(&s.z).u8(0).u64(s.created_ms).u32((s.points.len() / 2) as u32);
    match bounds(s) {
        None => w.u8(0),
        Some(b) => w.u8(1).f32(b[0]).f32(b[1]).f32(b[2]).f32(b[3]),
    };
    w.put(&s.points).bytes(&encode(s));
}

/// Outline ops: a dot at each point and a quad along each segment (0 move, 1 line, 2 dot).
fn outline(points: &[f32], width: f32) -> Vec<f32> {
    let r = (width / 2.0).max(0.25);
    let mut ops = Vec::new();
    let pts: Vec<(f32, f32)> = points.chunks_exact(2).map(|p| (p[0], p[1])).collect();
    for (i, &(x, y)) in pts.iter().enumerate() {
        ops.extend([2.0, x, y, r]);
        if let Some(&(x2, y2)) = pts.get(i + 1) {
            let (dx, dy) = (x2 - x, y2 - y);
            let len = (dx * dx + dy * dy).sqrt();
            if len > 0.0 {
                let (nx, ny) = (-dy / len * r, dx / len * r);
                ops.extend([0.0, x + nx, y + ny, 1.0, x2 + nx, y2 + ny, 1.0, x2 - nx, y2 - ny, 1.0, x - nx, y - ny]);
            }
        }
    }
    ops
}

fn seg_dist(px: f32, py: f32, a: (f32, f32), b: (f32, f32)) -> f32 {
    let (dx, dy) = (b.0 - a.0, b.1 - a.1);
    let l2 = dx * dx + dy * dy;
    let t = if l2 == 0.0 { 0.0 } else { (((px - a.0) * dx + (py - a.1) * dy) / l2).clamp(0.0, 1.0) };
    let (cx, cy) = (a.0 + t * dx, a.1 + t * dy);
    ((px - cx).powi(2) + (py - cy).powi(2)).sqrt()
}

/// Whether a point is within `radius` of the stroke's drawn shape.
fn hits(s: &Stroke, x: f32, y: f32, radius: f32) -> bool {
    let pts: Vec<(f32, f32)> = s.points.chunks_exact(2).map(|p| (p[0], p[1])).collect();
    let reach = radius + s.width / 2.0;
    match pts.len() {
        0 => false,
        1 => seg_dist(x, y, pts[0], pts[0]) <= reach,
        _ => pts.windows(2).any(|w| seg_dist(x, y, w[0], w[1]) <= reach),
    }
}

fn inside(poly: &[(f32, f32)], x: f32, y: f32) -> bool {
    let mut c = false;
    for i in 0..poly.len() {
        let (a, b) = (poly[i], poly[(i + poly.len() - 1) % poly.len()]);
        if (a.1 > y) != (b.1 > y) && x < (b.0 - a.0) * (y - a.1) / (b.1 - a.1) + a.0 {
            c = !c;
        }
    }
    c
}

fn pairs(v: &[f32]) -> Vec<(f32, f32)> {
    v.chunks_exact(2).map(|p| (p[0], p[1])).collect()
}

fn apply(m: &[f32], x: f32, y: f32) -> (f32, f32) {
    (x * m[0] + y * m[2] + m[4], x * m[1] + y * m[3] + m[5])
}

// ---- the stroke builder ----

pub struct InkStrokeBuilder {
    tool: u8,
    color: u32,
    width: f32,
    smoothing: u8,
    points: Mutex<Vec<f32>>,
}

impl InkStrokeBuilder {
    fn push(&self, x: f32, y: f32) {
        let mut p = lock(&self.points);
        let n = p.len();
        // Smoothing keeps a share of the last point (0 none .. 255 most).
        let k = self.smoothing as f32 / 512.0;
        let (x, y) = if n >= 2 { (p[n - 2] * k + x * (1.0 - k), p[n - 1] * k + y * (1.0 - k)) } else { (x, y) };
        if n >= 2 && p[n - 2] == x && p[n - 1] == y {
            return;
        }
        p.extend([x, y]);
    }
}

object_exports!(uniffi_nv_core_fn_clone_inkstrokebuilder, uniffi_nv_core_fn_free_inkstrokebuilder, InkStrokeBuilder);

fn builder(tool: u8, color: u32, width: f32, smoothing: u8) -> Result<u64, InkError> {
    if !width.is_finite() || width <= 0.0 {
        return Err(invalid("a stroke's width must be above 0"));
    }
    Ok(obj_out(Arc::new(InkStrokeBuilder { tool, color, width, smoothing, points: Mutex::new(vec![]) })))
}

export_err!(InkError, fn uniffi_nv_core_fn_constructor_inkstrokebuilder_new(tool: u8, color: u32, width: f32, pressure: i8, tilt: i8) -> u64 {
    let _ = (pressure, tilt);
    builder(tool, color, width, 0)
});

export_err!(InkError, fn uniffi_nv_core_fn_constructor_inkstrokebuilder_with_smoothing(tool: u8, color: u32, width: f32, pressure: i8, tilt: i8, smoothing: u8) -> u64 {
    let _ = (pressure, tilt);
    builder(tool, color, width, smoothing)
});

// Samples: six numbers each (x, y, pressure, altitude, azimuth, ms).
export!(fn uniffi_nv_core_fn_method_inkstrokebuilder_push_many(b: &InkStrokeBuilder, samples: RustBuffer) -> () {
    let s: Vec<f64> = arg(samples);
    s.chunks_exact(6).for_each(|p| b.push(p[0] as f32, p[1] as f32));
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_inkstrokebuilder_point_count(b: &InkStrokeBuilder) -> u32 {
    Ok((lock(&b.points).len() / 2) as u32)
});

// The outline so far, with the predicted points (x, y pairs) drawn on.
export!(fn uniffi_nv_core_fn_method_inkstrokebuilder_preview(b: &InkStrokeBuilder, predicted: RustBuffer) -> RustBuffer {
    let mut pts = lock(&b.points).clone();
    let extra: Vec<f32> = arg(predicted);
    pts.extend(extra.chunks_exact(2).flatten());
    Ok(ret(&outline(&pts, b.width)))
});

// ---- the live page ----

fn ink_change<R>(p: &LivePage, f: impl FnOnce(&mut PageDoc) -> Result<R, InkError>) -> Result<R, InkError> {
    let mut err = None;
    let r = p.change(|d| f(d).map_err(|e| {
        err = Some(e);
        BoxError::Invalid(String::new())
    }));
    match (r, err) {
        (Ok(r), _) => Ok(r),
        (Err(_), Some(e)) => Err(e),
        (Err(BoxError::Closed), None) => Err(InkError::Closed),
        (Err(_), None) => Err(invalid("This page is locked")),
    }
}

fn ids_of(strokes: &[&Stroke]) -> Vec<String> {
    strokes.iter().map(|s| s.id.clone()).collect()
}

export_err!(InkError, fn uniffi_nv_core_fn_method_livepage_add_ink_stroke(p: &LivePage, b: u64) -> RustBuffer {
    let b = obj_in::<InkStrokeBuilder>(b);
    let points = lock(&b.points).clone();
    if points.is_empty() {
        return Ok(ret(&None::<u8>));
    }
    let s = ink_change(p, |d| {
        let s = Stroke { id: new_stroke_id(), tool: b.tool, color: b.color, width: b.width, z: z_above(&d.ink), created_ms: now_ms() as u64, points };
        d.ink.push(s.clone());
        Ok(s)
    })?;
    let mut w = Writer::new();
    w.u8(1);
    write_info(&mut w, &s);
    Ok(crate::ffi::ret_buf(w))
});

export!(fn uniffi_nv_core_fn_method_livepage_ink_strokes(p: &LivePage) -> RustBuffer {
    let mut ink = p.doc().ink;
    ink.sort_by(|a, b| a.z.cmp(&b.z));
    let mut w = Writer::new();
    w.i32(ink.len() as i32);
    ink.iter().for_each(|s| write_info(&mut w, s));
    Ok(crate::ffi::ret_buf(w))
});

// Erases along a track (x, y pairs): whole strokes, or with `partial` only the touched points
// (the rest of a stroke stays as new strokes).
export_err!(InkError, fn uniffi_nv_core_fn_method_livepage_erase_ink(p: &LivePage, track: RustBuffer, radius: f32, partial: i8) -> RustBuffer {
    let track = pairs(&arg::<Vec<f32>>(track));
    if track.is_empty() || !radius.is_finite() || radius < 0.0 {
        return Err(invalid("an erase needs a track and a radius"));
    }
    let (removed, added) = ink_change(p, |d| {
        let touched = |x: f32, y: f32, s: &Stroke| track.iter().any(|t| ((t.0 - x).powi(2) + (t.1 - y).powi(2)).sqrt() <= radius + s.width / 2.0);
        let hit: Vec<Stroke> = d.ink.iter().filter(|s| track.iter().any(|t| hits(s, t.0, t.1, radius))).cloned().collect();
        let (mut removed, mut added) = (vec![], vec![]);
        for s in hit {
            d.ink.retain(|x| x.id != s.id);
            removed.push(s.id.clone());
            if partial == 0 {
                continue;
            }
            let mut piece: Vec<f32> = vec![];
            for pt in s.points.chunks_exact(2).map(|p| (p[0], p[1])).chain([(f32::NAN, f32::NAN)]) {
                if pt.0.is_nan() || touched(pt.0, pt.1, &s) {
                    if !piece.is_empty() {
                        let n = Stroke { id: new_stroke_id(), points: std::mem::take(&mut piece), ..s.clone() };
                        added.push(n.id.clone());
                        d.ink.push(n);
                    }
                } else {
                    piece.extend([pt.0, pt.1]);
                }
            }
        }
        Ok((removed, added))
    })?;
    Ok(crate::ffi::ret_buf({
        let mut w = Writer::new();
        w.put(&removed).put(&added);
        w
    }))
});

export_err!(InkError, fn uniffi_nv_core_fn_method_livepage_ink_hit_point(p: &LivePage, x: f32, y: f32, radius: f32) -> RustBuffer {
    let d = p.doc();
    let mut hit: Vec<&Stroke> = d.ink.iter().filter(|s| hits(s, x, y, radius.max(0.0))).collect();
    hit.sort_by(|a, b| b.z.cmp(&a.z));
    Ok(ret(&ids_of(&hit)))
});

// Strokes with at least `min_fraction` of their points inside the polygon (x, y pairs).
export_err!(InkError, fn uniffi_nv_core_fn_method_livepage_ink_hit_lasso(p: &LivePage, polygon: RustBuffer, min_fraction: f32) -> RustBuffer {
    let poly = pairs(&arg::<Vec<f32>>(polygon));
    if poly.len() < 3 {
        return Err(invalid("a lasso needs three points or more"));
    }
    let d = p.doc();
    let hit: Vec<&Stroke> = d
        .ink
        .iter()
        .filter(|s| {
            let pts = pairs(&s.points);
            !pts.is_empty() && pts.iter().filter(|q| inside(&poly, q.0, q.1)).count() as f32 / pts.len() as f32 >= min_fraction
        })
        .collect();
    Ok(ret(&ids_of(&hit)))
});

fn missing(d: &PageDoc, ids: &[String]) -> Result<(), InkError> {
    match ids.iter().find(|id| !d.ink.iter().any(|s| &&s.id == id)) {
        Some(id) => Err(InkError::Invalid(format!("no stroke {id}"))),
        None => Ok(()),
    }
}

// Moves strokes; each moved stroke gets a new id.
export_err!(InkError, fn uniffi_nv_core_fn_method_livepage_move_ink_strokes(p: &LivePage, ids: RustBuffer, dx: f32, dy: f32) -> RustBuffer {
    let ids: Vec<String> = arg(ids);
    let moved = ink_change(p, |d| {
        missing(d, &ids)?;
        Ok(d.ink
            .iter_mut()
            .filter(|s| ids.contains(&s.id))
            .map(|s| {
                s.points.chunks_exact_mut(2).for_each(|q| {
                    q[0] += dx;
                    q[1] += dy;
                });
                let old = std::mem::replace(&mut s.id, new_stroke_id());
                (old, s.id.clone())
            })
            .collect::<Vec<_>>())
    })?;
    Ok(ret(&moved))
});

export_err!(InkError, fn uniffi_nv_core_fn_method_livepage_delete_ink_strokes(p: &LivePage, ids: RustBuffer) -> RustBuffer {
    let ids: Vec<String> = arg(ids);
    let gone = ink_change(p, |d| {
        missing(d, &ids)?;
        d.ink.retain(|s| !ids.contains(&s.id));
        Ok(ids.clone())
    })?;
    Ok(ret(&gone))
});

// ---- the ink model: edits on a copy ----

pub struct InkPageModel {
    strokes: Vec<Stroke>,
}

object_exports!(uniffi_nv_core_fn_clone_inkpagemodel, uniffi_nv_core_fn_free_inkpagemodel, InkPageModel);

export!(fn uniffi_nv_core_fn_method_livepage_ink_model(p: &LivePage) -> u64 {
    Ok(obj_out(Arc::new(InkPageModel { strokes: p.doc().ink })))
});

/// An edit: InkEdit { removed, added } as InkBlob { id, data } lists.
fn edit(removed: &[&Stroke], added: &[Stroke]) -> RustBuffer {
    let mut w = Writer::new();
    for list in [removed.to_vec(), added.iter().collect()] {
        w.i32(list.len() as i32);
        list.iter().for_each(|s| {
            w.str(&s.id).bytes(&encode(s));
        });
    }
    crate::ffi::ret_buf(w)
}

impl InkPageModel {
    fn pick(&self, ids: &[String]) -> Result<Vec<&Stroke>, InkError> {
        ids.iter().map(|id| self.strokes.iter().find(|s| &s.id == id).ok_or_else(|| InkError::Invalid(format!("no stroke {id}")))).collect()
    }
    /// Replaces each picked stroke with a changed copy under a new id.
    fn remake(&self, ids: RustBuffer, f: impl Fn(&mut Stroke)) -> Result<RustBuffer, InkError> {
        let ids: Vec<String> = arg(ids);
        let old = self.pick(&ids)?;
        let new: Vec<Stroke> = old
            .iter()
            .map(|s| {
                let mut n = (*s).clone();
                n.id = new_stroke_id();
                f(&mut n);
                n
            })
            .collect();
        Ok(edit(&old, &new))
    }
}

export_err!(InkError, fn uniffi_nv_core_fn_method_inkpagemodel_transform(m: &InkPageModel, ids: RustBuffer, matrix: RustBuffer, scale_width: i8) -> RustBuffer {
    let mx: Vec<f32> = arg(matrix);
    if mx.len() < 6 || mx.iter().any(|v| !v.is_finite()) {
        return Err(invalid("a transform needs six finite numbers"));
    }
    let scale = (mx[0] * mx[3] - mx[1] * mx[2]).abs().sqrt();
    m.remake(ids, |s| {
        s.points = s.points.chunks_exact(2).flat_map(|q| { let (x, y) = apply(&mx, q[0], q[1]); [x, y] }).collect();
        if scale_width != 0 && scale > 0.0 {
            s.width *= scale;
        }
    })
});

export_err!(InkError, fn uniffi_nv_core_fn_method_inkpagemodel_restyle(m: &InkPageModel, ids: RustBuffer, color: RustBuffer, width: RustBuffer) -> RustBuffer {
    let (color, width): (Option<u32>, Option<f32>) = (arg(color), arg(width));
    if width.is_some_and(|w| !(w > 0.0)) {
        return Err(invalid("a stroke's width must be above 0"));
    }
    m.remake(ids, |s| {
        s.color = color.unwrap_or(s.color);
        s.width = width.unwrap_or(s.width);
    })
});

export_err!(InkError, fn uniffi_nv_core_fn_method_inkpagemodel_duplicate(m: &InkPageModel, ids: RustBuffer, dx: f32, dy: f32) -> RustBuffer {
    let ids: Vec<String> = arg(ids);
    let mut z = z_above(&m.strokes);
    let new: Vec<Stroke> = m
        .pick(&ids)?
        .into_iter()
        .map(|s| {
            let points = s.points.chunks_exact(2).flat_map(|q| [q[0] + dx, q[1] + dy]).collect();
            let n = Stroke { id: new_stroke_id(), z: z.clone(), points, ..s.clone() };
            z = z_above(std::slice::from_ref(&n));
            n
        })
        .collect();
    Ok(edit(&[], &new))
});

export_err!(InkError, fn uniffi_nv_core_fn_method_inkpagemodel_bring_to_front(m: &InkPageModel, ids: RustBuffer) -> RustBuffer {
    let z = z_above(&m.strokes);
    m.remake(ids, |s| s.z = z.clone())
});

export_err!(InkError, fn uniffi_nv_core_fn_method_inkpagemodel_send_to_back(m: &InkPageModel, ids: RustBuffer) -> RustBuffer {
    let z = z_below(&m.strokes);
    m.remake(ids, |s| s.z = z.clone())
});

// Applies an edit made on a model: every removed stroke must still be on the page.
export_err!(InkError, fn uniffi_nv_core_fn_method_livepage_commit_ink_edit(p: &LivePage, edit: RustBuffer) -> RustBuffer {
    let mut r = crate::ffi::read_buf(edit);
    let mut lists = [vec![], vec![]];
    for l in &mut lists {
        for _ in 0..r.i32().max(0) {
            let (id, data) = (r.string(), r.bytes());
            l.push((id, data));
        }
    }
    let [removed, added] = lists;
    let added: Vec<Stroke> = added.iter().map(|(id, data)| decode(data).map(|s| Stroke { id: id.clone(), ..s }).ok_or_else(|| invalid("a stroke's data does not read"))).collect::<Result<_, _>>()?;
    let ids = ink_change(p, |d| {
        let gone: Vec<String> = removed.iter().map(|(id, _)| id.clone()).collect();
        missing(d, &gone)?;
        d.ink.retain(|s| !gone.contains(&s.id));
        d.ink.extend(added.iter().cloned());
        Ok(added.iter().map(|s| s.id.clone()).collect::<Vec<_>>())
    })?;
    Ok(ret(&ids))
});

// ---- helpers: outline, frame and handles (plain geometry) ----

export!(fn uniffi_nv_core_fn_func_ink_outline_ops(data: RustBuffer) -> RustBuffer {
    let data = crate::ffi::arg_bytes(data);
    Ok(ret(&decode(&data).map(|s| outline(&s.points, s.width)).unwrap_or_default()))
});

fn read_rect(rb: RustBuffer) -> [f32; 4] {
    let mut r = crate::ffi::read_buf(rb);
    [r.f32(), r.f32(), r.f32(), r.f32()]
}

/// Handles: 0 top-left, 1 top, 2 top-right, 3 right, 4 bottom-right, 5 bottom, 6 bottom-left,
/// 7 left, 8 rotate (above the top).
fn handle_pos(f: [f32; 4], h: u8, zoom: f32) -> Option<(f32, f32)> {
    let (cx, cy) = ((f[0] + f[2]) / 2.0, (f[1] + f[3]) / 2.0);
    Some(match h {
        0 => (f[0], f[1]),
        1 => (cx, f[1]),
        2 => (f[2], f[1]),
        3 => (f[2], cy),
        4 => (f[2], f[3]),
        5 => (cx, f[3]),
        6 => (f[0], f[3]),
        7 => (f[0], cy),
        8 => (cx, f[1] - 24.0 / zoom.max(0.01)),
        _ => return None,
    })
}

export!(fn uniffi_nv_core_fn_func_ink_handle_position(frame: RustBuffer, handle: u8, zoom: f32) -> RustBuffer {
    let p = handle_pos(read_rect(frame), handle, zoom);
    Ok(ret(&p.map(|(x, y)| vec![x, y]).unwrap_or_default()))
});

export!(fn uniffi_nv_core_fn_func_ink_handle_at(frame: RustBuffer, x: f32, y: f32, reach: f32, zoom: f32) -> RustBuffer {
    let f = read_rect(frame);
    let r = reach / zoom.max(0.01);
    let h = (0..=8u8).filter_map(|h| handle_pos(f, h, zoom).map(|p| (h, ((p.0 - x).powi(2) + (p.1 - y).powi(2)).sqrt()))).filter(|(_, d)| *d <= r).min_by(|a, b| a.1.total_cmp(&b.1));
    Ok(ret(&h.map(|(h, _)| h)))
});

// The matrix dragging `handle` from (x0, y0) to (x1, y1) makes: a scale about the opposite side
// (both axes kept in step with `keep_aspect` at corners), or a turn about the centre for handle 8.
export!(fn uniffi_nv_core_fn_func_ink_drag_matrix(frame: RustBuffer, handle: u8, x0: f32, y0: f32, x1: f32, y1: f32, keep_aspect: i8) -> RustBuffer {
    let f = read_rect(frame);
    let (cx, cy) = ((f[0] + f[2]) / 2.0, (f[1] + f[3]) / 2.0);
    if handle == 8 {
        let a = (y1 - cy).atan2(x1 - cx) - (y0 - cy).atan2(x0 - cx);
        let (c, s) = (a.cos(), a.sin());
        return Ok(ret(&vec![c, s, -s, c, cx - c * cx + s * cy, cy - s * cx - c * cy]));
    }
    let (w, h) = ((f[2] - f[0]).max(1e-3), (f[3] - f[1]).max(1e-3));
    let (dx, dy) = (x1 - x0, y1 - y0);
    // the fixed point and the signed growth along each axis
    let (ax, sx) = match handle { 0 | 6 | 7 => (f[2], (w - dx) / w), 2 | 3 | 4 => (f[0], (w + dx) / w), _ => (cx, 1.0) };
    let (ay, sy) = match handle { 0 | 1 | 2 => (f[3], (h - dy) / h), 4 | 5 | 6 => (f[1], (h + dy) / h), _ => (cy, 1.0) };
    let (sx, sy) = if keep_aspect != 0 && matches!(handle, 0 | 2 | 4 | 6) { let k = sx.max(sy); (k, k) } else { (sx, sy) };
    Ok(ret(&vec![sx, 0.0, 0.0, sy, ax - sx * ax, ay - sy * ay]))
});

export!(fn uniffi_nv_core_fn_func_ink_transformed_frame(frame: RustBuffer, matrix: RustBuffer) -> RustBuffer {
    let (f, m): ([f32; 4], Vec<f32>) = (read_rect(frame), arg(matrix));
    if m.len() < 6 {
        return Ok(ret(&None::<u8>));
    }
    let pts = [(f[0], f[1]), (f[2], f[1]), (f[2], f[3]), (f[0], f[3])].map(|(x, y)| apply(&m, x, y));
    let mut w = Writer::new();
    w.u8(1);
    w.f32(pts.iter().map(|p| p.0).fold(f32::MAX, f32::min)).f32(pts.iter().map(|p| p.1).fold(f32::MAX, f32::min));
    w.f32(pts.iter().map(|p| p.0).fold(f32::MIN, f32::max)).f32(pts.iter().map(|p| p.1).fold(f32::MIN, f32::max));
    Ok(crate::ffi::ret_buf(w))
});
